/*
 * Ranking screen. Start clones the rankBar template into nine rows stacked 49 units apart. Every
 * later activation requests ranks for the saved nickname, and the callback fills those rows plus
 * the separate row for the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankPage : MonoBehaviour {

    public RankBar rankBar;

    public RankBar[] rankBars;
    public RankBar myRankBar;

    List<RankData> rankDatas = null;

    bool isStart = false;
    int height = 49;
    int rows = 9;

    // Use this for initialization
	void Start ()
    {
        isStart = true;

        CreateRankBar();
	}

	// Update is called once per frame
	void Update ()
    {
	}
	
    public void ClickedBack()
    {
        MainGUI.instance.ChangeState(MainGUI.GUIState.Main);
    }
    
    public void ReciveRankData(List<RankData> datas)
    {
        if (datas == null)
        {
            print("data is null");
            return;
        }

        rankDatas = datas;
        SetRankData();
    }

    void SetRankData()
    {
        for (int i = 0; i < rows ; ++i)
        {
            string laptime = MainGUI.TimeToString(rankDatas[i].totalLapTime, true);
            rankBars[i].SetData(rankDatas[i].rank.ToString(), rankDatas[i].id, rankDatas[i].medals.ToString(), laptime);
        }

        // The list must hold at least rows + 1 entries: the first nine fill the table and the
        // tenth fills the player's own bar.
        RankData rd = rankDatas[rows];
        myRankBar.SetData(rd.rank.ToString(), rd.id, rd.medals.ToString(), MainGUI.TimeToString(rd.totalLapTime, true));
    }
    void CreateRankBar()
    {
        rankBars = new RankBar[rows];

        for (int i = 0; i < rows; ++i)
        {
            rankBars[i] = NGUITools.AddChild(rankBar.transform.parent.gameObject, rankBar.gameObject).GetComponent<RankBar>();
            rankBars[i].name = "RankBar";
            rankBars[i].SetData(string.Empty + (i + 1), string.Empty, string.Empty, string.Empty);

            // Row i sits height * i below the template, e.g. row 3 is 147 units lower; the
            // template itself is hidden after cloning.
            rankBars[i].transform.localPosition = rankBar.transform.localPosition - new Vector3( 0, height * i, 0);
        }

        rankBar.gameObject.SetActive(false);
    }

    void GetMyRank()
    {
        StartCoroutine(RankManager.Instance.GetRankWithNick(PlayerPrefs.GetString("Nick"), ReciveRankData));
    }

    void OnEnable()
    {
        // The first OnEnable comes before Start has created the bars, so the request waits for
        // later visits.
        if (!isStart)
            return;

        GetMyRank();
    }

}
