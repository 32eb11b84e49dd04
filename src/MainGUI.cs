/*
 * Menu-screen controller reached through a static instance. Each GUIState value indexes the pages
 * array, ChangeState shows one page and remembers the previous one for BackState, and the same
 * switch shows the banner ad on entering the Stage, Garage or Theme group and hides it on leaving.
 * It also drives the loading and update popups, the Escape-key exit prompt and the shared
 * TimeToString formatter.
 */
using UnityEngine;

public class MainGUI : MonoBehaviour
{
	// singleton
    private static MainGUI _instance;
    public static MainGUI instance { get { return _instance; } }

    /// <summary>
    /// Values double as indexes into pages, so the pages array must be ordered to match.
    /// </summary>
    public enum GUIState
    {
        Main = 0,
        Theme = 1,
        Stage = 2,
        Garage = 3,
        Rank = 4,
        CreateID = 5,
        LogIn = 6,
        Update = 7,
        Hot = 8,
    }

    public GUIState state;
    public GUIState oldState;
    public GameObject[] pages;
    public GameObject loadingPage;
    public GameObject exitAd;

    public UILabel log;

    public string debugText = "test";

    // Show/hide screen message
    public void ShowMessage(string text)
    {
        pages[(int)MainGUI.GUIState.Update].GetComponent<UpdatePage>().ShowMessage(text);
        log.text = text + "\n";
    }

    // Show/hide loading image
    public void ShowLoading(bool show)
    {
        loadingPage.SetActive(show);
    }

    // Show/hide update popup
    public void ShowUpdatePopup(bool show = true)
    {
        pages[(int)MainGUI.GUIState.Update].GetComponent<UpdatePage>().ShowPopup(show);
    }
	
	// change current gui state
	public void ChangeState(GUIState state)
	{
		print ("ChangeState " + state);
		
		for (int i = 0; i < pages.Length; ++i)
			pages[i].SetActive (false);
		
		pages[(int)state].SetActive (true);
        // Each call overwrites oldState, so two BackState calls in a row toggle between two pages:
        // Main to Garage then back leaves state Main and oldState Garage.
        oldState = this.state;
		this.state = state;

		if ( state == GUIState.Stage )
		{
			// Entering Stage rebuilds its buttons so they reflect the current game mode and saved
			// records.
			pages[(int)state].GetComponent<StagePage>().CreateStageButton();	
		}
        // Moving between two ad pages, e.g. Theme to Stage, makes no ad call.
        if (!IsAdMobShowMode(oldState) && IsAdMobShowMode(state))
        {
                Game.instance.ShowAdMob(true);

        }
        else if (IsAdMobShowMode(oldState) && !IsAdMobShowMode(state))
        {
                Game.instance.ShowAdMob(false);
        }
	}

    public void BackState()
    {
        ChangeState(oldState);
    }

    public void ChangeCar(int index)
    {
        // Garage slots are 0-based while RP3D.ChangeCar is given the slot plus one.
        RP3D.ChangeCar(index + 1);
        pages[(int)GUIState.Garage].GetComponent<GaragePage>().Select(index);
    }
	
    private bool IsAdMobShowMode(GUIState state)
    {
        if (state == GUIState.Stage || state == GUIState.Garage || state == GUIState.Theme)
        {
            return true;
        }
        return false;
    }

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // A second MainGUI removes only its own component and keeps the first as instance.
        if (_instance != null)
        {
            Debug.LogWarning("MainGUI : Instance is already exist.");
            Destroy(this);
            return;
        }
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        NGAdmob.Init();
        debugText = SystemInfo.deviceUniqueIdentifier;
        print("Divice ID = " + SystemInfo.deviceUniqueIdentifier);

        // Time.timeScale persists across scene loads, so a value of 0 set by a pause or the Escape
        // prompt would otherwise leave this scene frozen.
        Time.timeScale = 1f;
        MainGUI.instance.ShowLoading(false);
    }

    public void HideRemoveButton()
    {
        pages[(int)GUIState.Main].GetComponent<MainPage>().HideRemoveButton();
    }

    public void BillingSupportedEvent()
    {
        IAPManager.GetProductData();
    }

    public void DebugPrint(string text)
    {
        debugText = text;
    }

    // Update is called once per frame
    void Update()
    {
        // Escape handling runs only when no "Prefabs/ChinaVersion" resource loads; it freezes time
        // and opens the exit prompt on the object named "MainGUI".
        if (null == Resources.Load("Prefabs/ChinaVersion"))
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Time.timeScale = 0;
                ExitAdManager exitAdmanger = GameObject.Find("MainGUI").GetComponent<ExitAdManager>();
                if (exitAdmanger != null)
                {
                    exitAdmanger.Show();
                }
            }
        }
    }

    bool IsEnglish(char ch)
    {
        if (('a' <= ch && ch <= 'z') || ('A' <= ch && ch <= 'Z'))
            return true;

        return false;
    }

    bool IsNumeric(char ch)
    {
        if ('0' <= ch && ch <= '9')
            return true;

        return false;
    }

    public static string TimeToString(int centiseconds, bool showHour = false)
    {
        // Worked example: 370512 centiseconds is 3705 seconds, giving h 1, m 1, s 45, ms 12; with
        // showHour it reads "01:01:45.12", otherwise "01:45:12" as minutes, seconds and
        // centiseconds.
        int h = (centiseconds / 100) / 60 / 60 % 60;
        int m = (centiseconds / 100) / 60 % 60;
        int s = (centiseconds / 100) % 60;
        int ms = centiseconds % 100;

        string StrTimer;

        if (showHour)
            StrTimer = string.Format("{0:00}:{1:00}:{2:00}.{3:00}", h, m, s, ms);
        else
            StrTimer = string.Format("{0:00}:{1:00}:{2:00}", m, s, ms);

        return StrTimer;
    }

    void ClickPlayMenu()
    {
        Debug.LogError("ClickPlayMenu()");
        Game.instance.LoadStage(0);
    }


	void NextLevelClick()
	{
        Debug.LogError("NextLevelClick()");
        Game.instance.NextLevel();
    }
}
