using UnityEngine;

public class RankBar : MonoBehaviour {

    public UILabel lbRank;
    public UILabel lbID;
    public UILabel lbTrophy;
    public UILabel lbLapTime;

    // Use this for initialization
	void Start () {
	
	}
	
    public void SetData(string rank, string id, string trophy, string laptime)
    {
        lbRank.text = rank;
        lbID.text = id;
        lbTrophy.text = trophy;
        lbLapTime.text = laptime;
    }

	// Update is called once per frame
	void Update () {
	
	}
}
