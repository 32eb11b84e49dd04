/*
 * Stage-select page. CreateStageButton is called by MainGUI on entering the Stage state; it
 * destroys any old buttons and clones the hidden template once per stage of the current game mode.
 * Each button gets its saved award and lap time, and the mode sprite is updated last.
 */
using UnityEngine;

using System.Collections.Generic;

public class StagePage : MonoBehaviour {

    public StageBtn m_pStBtn;
    List<StageBtn> m_lStBtn = null;
    public UISprite m_uspGameMode;
    // Use this for initialization
    void Start ()
    {
    }

    public void ClickedGarage()
    {
        MainGUI.instance.ChangeState(MainGUI.GUIState.Garage);
    }
    public void ClickedBack()
    {
        MainGUI.instance.ChangeState(MainGUI.GUIState.Theme);
    }

    public void ResetStageBtn()
    {
        if (m_lStBtn != null)
        {
            for (int i = 0; i < m_lStBtn.Count; ++i)
            {
                DestroyObject( m_lStBtn[i].gameObject );
            }
        }
        m_lStBtn = null;
    }

    public void CreateStageButton()
    {
        ResetStageBtn();
        m_lStBtn = new System.Collections.Generic.List<StageBtn>();
        // The template is activated while cloning so the copies start active, then hidden again
        // afterwards.
        m_pStBtn.gameObject.SetActive(true);
        for (int i = 0; i < Game.instance.GetMaxStage(Game.instance.GetGameMode()); ++i)
        {
            m_lStBtn.Add(NGUITools.AddChild(m_pStBtn.transform.parent.gameObject, m_pStBtn.gameObject).GetComponent<StageBtn>());
            // The name is the stage number that StageBtn's click converts back to an integer and
            // loads.
            m_lStBtn[i].name = (i+1).ToString();
            
            // Eight buttons per line: e.g. i = 9 gives row 1, col 1, so x 126, y 148 and position
            // (-319, 92).
            int row = i % 8;
            int col = i / 8;

            int x = row * 126;
            int y = col * 148;

            int stage = i + 1;
            // PlayerPrefs.GetInt returns 0 for a missing key, so an unplayed stage shows award 0
            // and time 00:00:00.
            int award = PlayerPrefs.GetInt(string.Format(Game.instance.GetDataName() + "Award " + stage));
            int laptime = PlayerPrefs.GetInt(string.Format(Game.instance.GetDataName() + "Lap Time " + stage));
            
            print("award = " + award);
            m_lStBtn[i].transform.localPosition = new Vector3(-445 + x, 240 - y, 0);
            m_lStBtn[i].m_uspTrophy.spriteName = "original-stage-trophy0" + award.ToString();
            m_lStBtn[i].m_ulbTime.text = MainGUI.TimeToString(laptime);
			m_lStBtn[i].ChangeStage(stage);
        }
        m_pStBtn.gameObject.SetActive(false);

        if(null != m_uspGameMode)
        {
            string currMode = "original-stage-" + ((int)Game.instance.GetGameMode()).ToString();
            m_uspGameMode.spriteName = currMode;
        }
    }

    // Update is called once per frame
    void Update () {
	}

    void OnEnable()
    {
    }
}
