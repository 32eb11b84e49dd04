/*
 * Login screen. Touch keyboard input fills the ID label or the masked password label, and login
 * and guest requests run as rank-server coroutines. Their callbacks save the nickname, hashed
 * password and downloaded records to PlayerPrefs and then open the main menu.
 */
using UnityEngine;

public class LogInPage : MonoBehaviour {

	public UILabel[] lbEdit;
    public GameObject goMsgFail;

    TouchScreenKeyboard keyboard;
	int index;
	string passward;

	// Use this for initialization
	void Start () 
	{
        goMsgFail.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () 
	{
		// Polled each frame; once the keyboard reports done, the password label shows one asterisk
		// per character, e.g. "abc" as "***", and only passward keeps the raw text.
		if ( keyboard != null && keyboard.done )
		{
			if ( index == 0 )
				lbEdit[index].text = keyboard.text;
			else
			{
				lbEdit[index].text = string.Empty;
				
				for ( int i = 0 ; i < keyboard.text.Length ; ++i )
					lbEdit[index].text += "*";
                
				if ( index == 1 )
					passward = keyboard.text;
			}
		}
	}

    public void ClickedGuest()
    {
        #region
        // A nickname saved by an earlier login skips the guest request and goes straight to the
        // main menu.
        if (0 < PlayerPrefs.GetString("Nick").Length)
        {
            MainGUI.instance.ChangeState(MainGUI.GUIState.Main);
            return;
        }

        StartCoroutine(RankManager.Instance.GetGuest(ResultGetGuest));
        #endregion
    }

    public void ClickedLogin()
    {
        goMsgFail.SetActive(false);

        StartCoroutine( RankManager.Instance.Login( lbEdit[0].text, DFSecurity.MD5Hash(passward), ResultLogin ) );
    }

    public void ResultGetGuest(string text)
    {
        Game.instance.Log( "ResultGetGuest = /" + text + "/" );

        PlayerPrefs.SetString("Nick", text);
        PlayerPrefs.SetInt("Guest", 1);

        MainGUI.instance.ChangeState(MainGUI.GUIState.Main);
    }

    public void ResultLogin( string text )
    {
        // Server reply "1" means failure; any other reply counts as success.
        if ( text == "1" ) // 로그인 실패
            goMsgFail.SetActive( true );
        else
        {
            PlayerPrefs.SetString("Nick", lbEdit[0].text);
            PlayerPrefs.SetString("PW", DFSecurity.MD5Hash(passward));
            MainGUI.instance.ChangeState(MainGUI.GUIState.Main);

            // Started on Game.instance rather than this component, so the request does not depend
            // on this page staying active after ChangeState.
            Game.instance.StartCoroutine(RankManager.Instance.GetTotalDataWithNick(lbEdit[0].text, ResultGetTotalData));
        }
    }

    public void ResultGetTotalData( string text )
    {
        print("ResultGetTotalData : \n" + text);
        NGJson jo = new NGJson(text);

        for (int i = 0; i < jo.GetCount()-1; ++i)
        {
            print(" " + jo.GetData(0, "nick"));
            print("stage1 " + jo.GetData(i, "stage"));
            int stage = int.Parse(jo.GetData(i, "stage"));
            int laptime = int.Parse(jo.GetData(i, "lapTime"));
            int award = int.Parse(jo.GetData(i, "medals")); 
            // Theme numbers in the reply are 1-based, so one is subtracted before calling
            // GetThemeName; records go under prefix + "Lap Time " + stage and prefix + "Award " +
            // stage, the key pattern StagePage reads.
            string prefix = Game.instance.GetThemeName(int.Parse(jo.GetData(i, "theme")) - 1); 
            PlayerPrefs.SetInt(string.Format(prefix + "Lap Time " + stage), laptime);
            PlayerPrefs.SetInt(prefix + "Award " + stage, award);
        }
        MainGUI.instance.ChangeState(MainGUI.GUIState.Main);
    }

    public void ClickedID()
	{
		index = 0;
		
		keyboard = TouchScreenKeyboard.Open( lbEdit[index].text, TouchScreenKeyboardType.URL );
	}

	public void ClickPassward()
	{
		index = 1;

		keyboard = TouchScreenKeyboard.Open( string.Empty, TouchScreenKeyboardType.URL, true, false, true );
	}
}
