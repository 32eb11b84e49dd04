using UnityEngine;

public class StageBtn : MonoBehaviour {

	public UISprite        m_uspTrophy;
    public UILabel         m_ulbTime;
    public UILabel         sbStageNum;
	// Use this for initialization
	void Start () 
    {
       
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnClick()
    {
		MainGUI.instance.ShowLoading( true );
		Game.instance.LoadStage (System.Convert.ToInt32( name ) );
	}
	
	public void ChangeStage( int stage )
	{
		sbStageNum.text = stage.ToString();
	}
}
