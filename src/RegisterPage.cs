/*
 * Account creation. The touch keyboard fills the ID, password and confirmation labels, and a
 * matching password pair is sent hashed to the rank server. The reply either shows the failure
 * message or saves the account and opens the main menu.
 */
using UnityEngine;

public class RegisterPage : MonoBehaviour 
{
	public UILabel[] lbEdit;

    public GameObject goMsgFail;

    public GameObject goMsgPW;

	TouchScreenKeyboard keyboard;

	/// <summary>
	/// Keyboard target: 0 is the ID, 1 the password, 2 the confirmation.
	/// </summary>
	int index;

	string passward;
	string conform;

	void Start () 
	{
		
	}

    public void ClickedLogin()
    {
        goMsgFail.SetActive(false);
        goMsgPW.SetActive(false);

        // A mismatch shows goMsgPW and sends nothing to the server.
        if (passward == conform)
            StartCoroutine(RankManager.Instance.CreateAccount(lbEdit[0].text, DFSecurity.MD5Hash(passward), ResultLogin));
        else
            goMsgPW.SetActive(true);
    }

    public void ResultLogin(string text)
    {
		print("ResultLogin");

        if ( text == "1" ) // 로그인 실패
		{
			print("Failed");
		    goMsgFail.SetActive( true );
		}
        else
        {
            PlayerPrefs.SetString("Nick", lbEdit[0].text);
            PlayerPrefs.SetString("PW", DFSecurity.MD5Hash(passward));
            MainGUI.instance.ChangeState(MainGUI.GUIState.Main);
        }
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
    
	public void ClickedConform()
	{
        Game.instance.Log( "Clicked Conform");

		index = 2;
		
		keyboard = TouchScreenKeyboard.Open( string.Empty, TouchScreenKeyboardType.URL, true, false, true );
	}

	// Update is called once per frame
	void Update () 
	{
		if ( keyboard != null && keyboard.done )
		{
			if ( index == 0 )
				lbEdit[index].text = keyboard.text;
			else
			{
				lbEdit[index].text = string.Empty;
				
				// The masked labels show one asterisk per character, while the raw text goes to
				// passward or conform for the comparison in ClickedLogin.
				for ( int i = 0 ; i < keyboard.text.Length ; ++i )
					lbEdit[index].text += "*";
				
				if ( index == 1 )
					passward = keyboard.text;
				else
					conform = keyboard.text;
			}
		}
	}
}
