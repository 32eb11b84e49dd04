/*
 * Runs one scene of the game. Start reads the stage number from the scene name, then sets up
 * either the main menu (stage 0) or a play stage with its car, stage objects and lives. StartLevel
 * leaves state at CLEAR and Go switches it to PLAY; only in PLAY do Crash and ClearLevel act.
 * Medals and best times live in PlayerPrefs under keys made of the theme name, "Award " or "Lap
 * Time ", and the stage. Results are queued in scoreDatas and sent to RankManager one at a time.
 * Static fields carry the mode, the last stage and the menu state across scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game :  MonoBehaviour 
{
	/// <summary>
	/// Stage count used by the trophy and clear counters, and the stage limit of the EASY, MASTER
	/// and MASTERS themes.
	/// </summary>
	const int maxStage = 30;
	const string MarketURL = "market://details?id=com.dorvotro.realparking3d";
	public string sversion = "1.0.1";
	const string easyName = "Easy";
	const string challengeName = "Challenege";
	
	/// <summary>
	/// Set in Awake, so instance returns the most recently woken Game.
	/// </summary>
	static Game _instance;
	
	string newVersion;
	
	public int currStage = 1;		// 0: Main
	int life = 3;
	public CameraController introCamera;
	public bool carSlip = false;
	
	const float crashDelay = 0.5f;
	
	string dataName = string.Empty;
	
	public GameObject[] stageObject;
	public GameObject[] animatingObject;
	public float[] animatingObjectDelay;
	public float[] delayList;
	public float goldTime;
	public float silverTime;

		
	/// <summary>
	/// When life cash is on, Demage fails only once lifeCount + lifeCash reaches 0, so lives may
	/// fall as low as -lifeCash.
	/// </summary>
	static int usedLifeCash = 0;
	
	static int lifeCash = 10;
	
	static bool enableLifeCash = false;

	/// <summary>
	/// Loaded from Config in LoadedConfig; stages below this number show no banner or full-screen
	/// ad.
	/// </summary>
	public static int hideAdmobStage;
	
	float distZoomIn = 15f;
	float distZoomOut = 24f;
		
	/// <summary>
	/// Static so it survives LoadStage(0); LoadedConfig hands it to MainGUI.ChangeState.
	/// </summary>
	public static MainGUI.GUIState startState = MainGUI.GUIState.Update;
	
	/// <summary>
	/// Theme name plus stage number of the last stage InitGame set up. Because it is static,
	/// reloading the same stage skips the intro camera.
	/// </summary>
	private static string lastStageName;
	
	MainGUI gui;		
	Car car;
	/// <summary>
	/// clone is the live copy of stageObject[level]; clone0 is the copy of stageObject[0], rebuilt
	/// every time a level is set up.
	/// </summary>
	GameObject clone;
	GameObject clone0;
	bool isLoading = false;
	
	Award award = Award.NONE;
	
	int currLevel = 1;
	int totalLevel;
	int lifeCount;
	/// <summary>
	/// Seconds left in the cooldown after a crash. Update counts it down, and Crash ignores hits
	/// while it is above 0.
	/// </summary>
	float crashTime = 0f;
	float time;
	int currStep;
	int totalStep;
	public static int score;
	    
	public enum GameState
	{
		PLAY,
		MENU,
		CLEAR
	}
	
	GameState state;

	public enum GameMode
	{
		EASY,
		NORMAL,
		CHALLENGE,
		MASTER,
		MASTERS,
		LAST
	}
	
	public enum Award
	{
		NONE = 0,
		BRONZE = 1,
		SILVER = 2,
		GOLD = 3
	}
	
	static GameMode gameMode = GameMode.NORMAL;
	 
	ThemeData[] themes;
	ThemeData themeData;

		
	/// <summary>
	/// A queue whose head is the only entry in flight. ResultLapTime removes the head when a send
	/// succeeds and then sends the next entry.
	/// </summary>
	static List<ScoreData> scoreDatas;

	public UILabel lbLog;

	public void Log(string text)
	{
		lbLog.text += text + "\n";
	}
	
	public static Game  instance
	{
		get 
		{
			return _instance;
		}
	}
	
		
	
	public bool IsState(GameState s)
	{
		return (state == s);
	}

	/// <summary>
	/// The RemoveAd flag makes ShowFullAd and ShowAdMob return early from then on; the banner
	/// already showing is hidden by the HideAdMob coroutine.
	/// </summary>
	public void PurchaseSuccessful()
	{
		print ("PurchaseSuccessful");
	
		PlayerPrefs.SetInt("RemoveAd", 1);
		
		MainGUI.instance.HideRemoveButton();
		StartCoroutine(HideAdMob(0f));
		
	}
	
	/// <summary>
	/// Loads the prefab named after RP3D's current car from Resources/Prefabs. It points the main
	/// camera's SmoothFollow at the car and moves the car to the StartPosion object if one exists.
	/// </summary>
	public void CreateCar(int index, bool slip)
	{
		RP3D.ChangeCar(index);
		
		string carname = RP3D.GetCarName();
		
		print("name = " + carname);
	
		GameObject goCar = Instantiate( Resources.Load("Prefabs/" + carname)) as GameObject;
		goCar.name = carname;
		
		SmoothFollow smoothFollow = GameObject.Find("Main Camera").GetComponent<SmoothFollow>();
		smoothFollow.target = goCar.transform;
		
		if( GameObject.Find("StartPosion") != null )
		{
			goCar.transform.position = GameObject.Find("StartPosion").transform.position;
			goCar.transform.rotation = GameObject.Find("StartPosion").transform.rotation;
		}
		
		Car c = goCar.GetComponent<Car>();
		c.bSlip = slip;
	}
	
	public void EnableLifeCash(bool enable= true)
	{
		enableLifeCash = enable;
		int i = enableLifeCash == true ? 1 : 0;
		PlayerPrefs.SetInt("EnableLifeCash", i);
	}

	/// <summary>
	/// Returns null, after logging an error, until CreateThemeData has filled the table, or when
	/// the mode has no entry.
	/// </summary>
	public ThemeData GetThemeData (GameMode mode)
	{
		if( themes == null )
		{
			Debug.LogError("GetThemeData : themes is null.");
			return null;			
		}
				
		if( themes[(int)mode] == null )
		{
			Debug.LogError("GetThemeData : themes data is null. mode = " + mode);
			return null;
		}
		
		return themes[(int)mode];
	}
	
	public float GetGoldTime()
	{
		return 	goldTime;
	}
	
	public bool IsGameMode(GameMode mode)
	{
		if( gameMode == mode )
			return true;

		return false;
	}
	
	public void SetTotalStep(int step)
	{
		totalStep = step;
	}
	
	public int GetTotalStep()
	{
		return totalStep;	
	}
	
	/// <summary>
	/// The GUI is updated on every call, but once currStep equals totalStep only 0 can change it.
	/// For example, with total 3 and current 3, SetCurrStep(2) keeps 3, while SetCurrStep(0) resets
	/// to 0.
	/// </summary>
	public void SetCurrStep(int step)
	{		
		GameGUI.instance.ChangeStep(step, totalStep);
		
		if( currStep == totalStep && step != 0 ) return;
				
		currStep = step;
	}
	
	public int GetCurrStep()
	{
		return currStep;
	}

	public int GetTotalTrophyCount()
	{
		int count = 0;
	
		for (int i=0; i<(int)GameMode.LAST; i++)
		{
			count += GetTrophyCount((GameMode)i);
		}
		
		return count;
	}
	
	/// <summary>
	/// Stored awards are 1 to 3 and missing keys read as 0, so the total is the sum of medal values
	/// over stages 1 to 30. A gold and a silver alone give 5.
	/// </summary>
	public int GetTrophyCount(GameMode mode)
	{
		int count = 0;

		for (int i=0; i<maxStage; i++)
		{
			int stage = i + 1;
			int award = PlayerPrefs.GetInt( GetModeName(mode) + "Award " + stage);
			count += award;
		}
		
		return count;
	}
	
	public bool IsClearLevel(GameMode mode, int stage)
	{
		// Any medal at all, bronze included, counts as a cleared stage.
		int award = PlayerPrefs.GetInt( GetModeName(mode) + "Award " + stage);
		
		if( 0 < award ) return true;
		
		return false;
	}
	
	public int GetClearLevelCount(GameMode mode)
	{
		int count = 0;

		for (int i=0; i<maxStage; i++)
		{
			int stage = i + 1;
			int award = PlayerPrefs.GetInt( GetModeName(mode) + "Award " + stage);
			if( 0 < award ) count += 1;
		}
		
		return count;
	}
		
	public string GetModeName(GameMode mode)
	{
		if( themes[(int)mode] != null ) 
		{
			return themes[(int)mode].name;
		}
		
		return string.Empty;	
	}
	
	public string GetDataName()
	{
		return dataName;
	}
	
	/// <summary>
	/// dataName becomes the PlayerPrefs key prefix that ClearLevel uses for this mode's awards and
	/// lap times.
	/// </summary>
	public void ChangeTheme(GameMode mode)
	{
		gameMode = mode;
		themeData = GetThemeData(mode);	
		dataName = themeData.name;
	}
	
	public GameMode GetGameMode()
	{
		return gameMode;
	}
	
	public void OpenDownloadLink()
	{
		print("OpenDownloadLink : MarketURL = " + MarketURL);
		Application.OpenURL(MarketURL);
	}
	
	public float GetTime()
	{
		return time;
	}
	
	void Awake()
	{
		_instance = this;
	}
		
	void InitMain()
	{
		newVersion = sversion;
		
		// -1 is Unity's never-sleep value, so the screen stays on.
		Screen.sleepTimeout = -1;
		
		MainGUI.instance.ShowLoading(false);
	}
	
	void InitGame()
	{
		if( GameGUI.instance == null )
		{
			GameObject go = Instantiate( Resources.Load("Prefabs/GameGUI")) as GameObject;
			go.name = "GameGUI";
		}
		
		if( introCamera != null )
		{
			// The intro plays only when this stage differs from the previous one, so a reload of
			// the same stage jumps straight to the countdown.
			if( lastStageName == (dataName + currStage ) )
			{
				introCamera.Disable();
				FinishedIntroCamera();
			}
			else
			{
				introCamera.Play();
			}
		}
		
		lastStageName = (dataName + currStage );

		CreateCar(RP3D.GetCarIndex(), carSlip);
		car = RP3D.GetDorvotroCar();
		SetCurrStep(0);

		InitStageObject(currLevel);
	
		lifeCount = life;
		GameGUI.instance.ChangeLife(lifeCount);
			   
	     // EASY and MASTER shrink the car and the parked cars to 0.8, and scale camera distance
	     // and zoom to match: 15 becomes 12, 24 becomes 19.2.
	     if( gameMode == GameMode.EASY || gameMode == GameMode.MASTER )
	     {
			float ratio = 0.8f;
			
			car.transform.localScale = car.transform.localScale * ratio;
			
			SmoothFollow smoothFollow = GameObject.Find("Main Camera").GetComponent<SmoothFollow>();
			smoothFollow.ChangeDistance(smoothFollow.GetMinDistance() * ratio);
			
			GameGUI.instance.SetZoomIn( distZoomIn * ratio );
			GameGUI.instance.SetZoomOut( distZoomOut * ratio );
						
			GameObject[] objs = GameObject.FindGameObjectsWithTag("ParkingCar");
			foreach( GameObject go in objs )
			{
				go.transform.localScale = go.transform.localScale * ratio;
			}
	     }
	     else
	     {
	     	GameGUI.instance.SetZoomIn( distZoomIn );
			GameGUI.instance.SetZoomOut( distZoomOut );
	     }
	}
	
	void Start () 
	{
		// Needed before InitGame, which uses currStage for lastStageName.
		currStage = Name2Stage( Application.loadedLevelName );
		
		// Must run before ChangeTheme, because ChangeTheme reads the themes table.
		CreateThemeData ();
				
		ChangeTheme(gameMode);
	
		
		
		// Any queued results from an earlier scene are dropped here.
		scoreDatas = new List<ScoreData>();
		
		if( currStage == 0 ) 
		{
			InitMain();
		}
		else
		{
			InitGame();
		}
	}
	
	void CreateThemeData()
	{
		if( themes != null ) return;
		
		int count = (int)GameMode.LAST;
		
		themes = new ThemeData[count];

		themes[(int)GameMode.EASY] = new ThemeData(1, easyName, "stage", maxStage);
		themes[(int)GameMode.NORMAL] = new ThemeData(2, string.Empty, "NormalStage", 10);
		themes[(int)GameMode.CHALLENGE] = new ThemeData(3, challengeName, "Challengestage", 10);
		themes[(int)GameMode.MASTER] = new ThemeData(4, "MasterEasy", "newStage", maxStage);
		themes[(int)GameMode.MASTERS] = new ThemeData(5, "MsterNormal", "newStage", maxStage);
	}

	

	public string GetThemeName ( int index )
	{
		return themes[ index ].name;
	}
	
	/// <summary>
	/// time accumulates in every state. During PLAY, each delay still at or above 0 counts down,
	/// and the matching animatingObject plays "go" when it reaches 0. A delay that starts at 0
	/// fires on the first PLAY frame.
	/// </summary>
	void Update () 
	{
		time += Time.deltaTime;

		if( state == GameState.PLAY )
		{
			if( 0 < animatingObject.Length ) 
			for ( int i=0; i<delayList.Length; i++ )
			{
				if( 0 <= delayList[i] )
				{	
					delayList[i] -= Time.deltaTime;
					print ("delayList[i] " + delayList[i]);
					
					if( delayList[i] <= 0f )
					{
						animatingObject[i].animation.Play("go");
						print ("Go!!");
					}	
				}
			}
		}

		if( crashTime <= 0f ) return;
		
		crashTime -= Time.deltaTime;
		
		if( crashTime <= 0f ) 
		{
			crashTime = 0f;
		}	
	}
	
	void InitStageObject(int level)
	{	
		// The banner is requested even when the level setup below returns early.
		ShowAdMob(true);
	
		if( totalLevel < 0 ) return;
	
		DestroyObject(clone);
		
		if( level < stageObject.Length && stageObject[level] != null )
		{
			// The template is deactivated and only the clone is activated, so just one copy of the
			// level is live.
			stageObject[level].SetActive( false );
			clone = Instantiate(stageObject[level]) as GameObject;
			clone.SetActive( true );
		}
		
		if( 0 < stageObject.Length &&  stageObject[0] != null )
		{
			DestroyObject(clone0);
			clone0 = Instantiate(stageObject[0]) as GameObject;
			clone0.SetActive( true );
		}
	}
	
	/// <summary>
	/// Rebuilds the level and resets lives, step, GUI, trigger, animations and delays. state is
	/// left at CLEAR, so Crash and ClearLevel ignore input until Go switches to PLAY.
	/// </summary>
	private void StartLevel()
	{
		InitStageObject(currLevel);
		state = GameState.CLEAR;
	
		SetCurrStep(0);
				
		lifeCount = life;
		GameGUI.instance.ChangeLife(lifeCount);
		GameGUI.instance.Restart();
		
		ParkingTrigger trigger = (ParkingTrigger)GetComponent(typeof(ParkingTrigger)); 
		if( trigger != null )
		{
			trigger.Restart();
		}
		
		foreach ( GameObject go in animatingObject )
		{
			print("idle");
			go.animation.Play("idle");
		}
		
		for ( int i=0; i<delayList.Length; i++ )
		{
			if( i < animatingObjectDelay.Length )
			{
				delayList[i] = animatingObjectDelay[i];				
			}
			else
			{
				delayList[i] = 0f;
			}
		}
		
		 if( gameMode == GameMode.EASY || gameMode == GameMode.MASTER )
	     {
			
			float ratio = 0.8f;
			
			GameObject[] objs = GameObject.FindGameObjectsWithTag("ParkingCar");
			foreach( GameObject go in objs )
			{
				go.transform.localScale = go.transform.localScale * ratio;
			}
	     }
	}

	public void ClearLevel ()
	{
		if( state != GameState.PLAY ) return;
		
		state = GameState.CLEAR;
		
		GameGUI.instance.Stop();
		
		car.rigidbody.velocity = Vector3.zero;
				
		SmoothFollow smoothFollow = GameObject.Find("Main Camera").GetComponent<SmoothFollow>();
		smoothFollow.ChangeDistance(distZoomIn);
				
		// goldTime and silverTime are multiplied by 100 to match the integer game time. With
		// goldTime 30, a t below 3000 earns gold.
		int t = GameGUI.instance.GetGameTime();
	
		if( t < goldTime * 100f )
		{
			award = Award.GOLD;
		}
		else if( t < silverTime * 100f )
		{
			award = Award.SILVER;
		}
		else
		{
			award = Award.BRONZE;
		}
		
		int oldTime = PlayerPrefs.GetInt( string.Format(dataName + "Lap Time " + currStage));
		bool bSend = false;
		
		print("ClearLevel : Lap time = " + oldTime + ", gameTime = " + t);
		
		// A result is stored and sent when there is no earlier time, when it beats the stored one,
		// or always in CHALLENGE mode.
		if( oldTime == 0 || t < oldTime || IsGameMode(GameMode.CHALLENGE) )
		{
			bSend = true;
			
			PlayerPrefs.SetInt( string.Format(dataName + "Lap Time " + currStage), t);
			
			ScoreData scoreData = new ScoreData(themeData.themeNumber, currStage, (int)award, t);
			SendLapTime(scoreData);	
		}
			
		int oldAward = PlayerPrefs.GetInt(dataName + "Award " + currStage);			
		
		// The stored medal only ever rises, so a slower later clear keeps the earlier gold.
		if( oldAward < (int)award)
		{
			PlayerPrefs.SetInt(dataName + "Award " + currStage, (int)award);
			print("New award = " + award);
		}
		
        GameGUI.instance.Success((int)award, bSend);
        
				
		ShowFullAd();

		if( GoogleAnalytics.instance != null ) GoogleAnalytics.instance.LogScreen("" + Application.loadedLevelName + " - Success");
	}
	
	public int GetAward(GameMode mode, int stage)
	{
		ThemeData data = GetThemeData(mode);
		return PlayerPrefs.GetInt( string.Format(data.name + "Award " + stage));
	}
	
	public int GetLapTime(GameMode mode, int stage)
	{		
		ThemeData data = GetThemeData(mode);
		return PlayerPrefs.GetInt( string.Format(data.name + "Lap Time " + stage));
	}
	
	/// <summary>
	/// Does nothing once SyncData is 1. Otherwise it queues every stage with a medal, from every
	/// mode, and starts the sequential send.
	/// </summary>
	public void SendSyncData()
	{
		Log("SendSyncData 1");
		if( PlayerPrefs.GetInt("SyncData") == 1 ) 
			return;

		Log("SendSyncData 2");
				
		for ( int mode = 0; mode < (int)GameMode.LAST; mode++ )
		{
			ThemeData themeData = GetThemeData((GameMode)mode);
			
			int themeNum = themeData.themeNumber;
			
			for ( int i=1; i<=themeData.maxStage; i++ )
			{
				int award = GetAward((GameMode)mode, i);				
				int time = GetLapTime((GameMode)mode, i);
				
				if( 0 < award )
				{
					ScoreData scoreData = new ScoreData(themeNum, i, award, time);
					scoreDatas.Add(scoreData);					
				}
			}		
		}
		Log("SendSyncData 3");

		SendLapTime();
		Log("SendSyncData 4");
	}
	
	/// <summary>
	/// Only the head of the queue is sent. If a send fails, the entry stays queued and the next
	/// call sends it again.
	/// </summary>
	public void SendLapTime(ScoreData data = null)
	{	
		if( data != null ) scoreDatas.Add(data);
				
		if( scoreDatas.Count < 1 ) return;
		
		ScoreData temp = scoreDatas[0];
		
		StartCoroutine(RankManager.Instance.LapTime(temp.theme, temp.stage, temp.medals, temp.lapTime, ResultLapTime));
	}
	
	public void ResultLapTime(bool success)
	{	
		if( success )
		{
			scoreDatas.RemoveAt(0);
			
			if( 0 < scoreDatas.Count )
			{
				ScoreData temp = scoreDatas[0];			
				StartCoroutine(RankManager.Instance.LapTime(temp.theme, temp.stage, temp.medals, temp.lapTime, ResultLapTime));	
			}
			else
			{
				// Set only after the queue empties, which stops SendSyncData and CheckLogIn from
				// syncing again.
				PlayerPrefs.SetInt("SyncData", 1);
				print("sync complete");
			}
		}
		else
		{
			Debug.Log("ResultLapTime : failed");
		}
	}
	
	public void NextLevel()
	{
		currLevel++;
		
		// Past the last level the stage advances. Past the theme's maxStage it wraps to 0, the
		// menu.
		if( totalLevel < currLevel )
		{
			NextStage();
		}
		else
		{
			StartLevel();		
		}
	}
	
	void NextStage()
	{
		currLevel = 1;
		currStage++;
		
		if( GetMaxStage(gameMode) < currStage )
		{
			currStage = 0;
		}
		
		LoadStage(currStage);
	}
	
	public int GetMaxStage(GameMode mode = GameMode.EASY)
	{
		return GetThemeData(mode).maxStage;
	}
	
	public void Go ()
	{
		print("Go");
		
		state = GameState.PLAY;
		GameGUI.instance.StartTime();
		
		NGAdmob.Hide();
		
		// Sized to animatingObject so Update's index i addresses both arrays. Objects with no
		// delay entry get 0 and start at once.
		delayList = new float[animatingObject.Length];
		
		for ( int i=0; i<delayList.Length; i++ )
		{
			if( i < animatingObjectDelay.Length )
			{
				delayList[i] = animatingObjectDelay[i];				
			}
			else
			{
				delayList[i] = 0f;
			}
		}
		
		ParkingTrigger trigger = (ParkingTrigger)GetComponent(typeof(ParkingTrigger)); 
		if( trigger != null )
		{
			trigger.RestartZone();
		}
		
		ObjectAnimation[] objectAnimations = (ObjectAnimation[])FindObjectsOfType(typeof(ObjectAnimation));
		
		foreach ( ObjectAnimation  obj in objectAnimations )
		{
			obj.Enable( true );
		}
	}
	
	public void ShowFullAd()
	{
		if( PlayerPrefs.GetInt("RemoveAd") == 1 ) return;	//	remove ad
		
		if( currStage < hideAdmobStage ) return;
		
		Config config = GetComponent<Config>();
		int ratio = config.GetInt("AdMob", "FullBannerRatio");
		
		// Random.Range on ints excludes 100, so r is 1 to 99. A ratio of 30 shows the ad for r
		// 1–29, 29 times in 99.
		int r = Random.Range(1, 100 );
		
		if( r < ratio)
		{
			NGAdmob.ShowFull(0.5f);
		}
	}
	
	/// <summary>
	/// Checks again every 0.3 seconds until an interstitial is ready, then shows it.
	/// </summary>
	IEnumerator DisplayInterstitial(float delay)
	{
		yield return new WaitForSeconds(delay);
	
		if ( NGAdmob.isInterstitialReady() == true)
		{
			NGAdmob.DisplayInterstitial();
		}
		else
		{
			StartCoroutine(DisplayInterstitial(0.3f));
		}
	}
	
	public void ShowAdMob(bool show = true)
	{
		if( PlayerPrefs.GetInt("RemoveAd") == 1 ) return;	//	remove ad
		
		if( currStage < hideAdmobStage ) return;
			
		if( show )
		{
			NGAdmob.Show ();
		}
		else
		{
			NGAdmob.Hide ();
		}
	}
	
	public void Fail()
	{	
		GameGUI.instance.Fail();
		
		state = GameState.MENU;
		
		ShowFullAd();
		
		if( GoogleAnalytics.instance != null ) GoogleAnalytics.instance.LogScreen("" + Application.loadedLevelName + " - Fail");
	}
	
	public void Demage(int demage)
	{
		// A hit worth more than 1 fails the run at once. Lives are clamped at 0 so the GUI never
		// shows a negative count.
		if( 1 < demage )
		{	
			lifeCount -= demage;
			if( lifeCount < 0 ) lifeCount = 0;				
			Fail();
		}
		else
		{
			if( enableLifeCash )
			{
				// With life cash, a hit at one life or less costs exactly one. From 3 lives, hits
				// worth 1 give 2, 1, 0 and so on, failing at -10.
				if( 1 < lifeCount )
				{
					lifeCount -= demage;
				}
				else
				{
					lifeCount--;
				}
				
				if( lifeCount + lifeCash <= 0 )
				{
					Fail();
				}
			}
			else
			{
				lifeCount -= demage;
				if( lifeCount <= 0 )
				{
					Fail();
				}
			}
		}
		
		GameGUI.instance.ChangeLife(lifeCount);
		
	}
	
	public void ResultUseHeart(int countHeart)
	{
		// A non-negative heart count resets the failure counter, and a negative one adds to it;
		// the counter is saved each time.
		if( 0 <= countHeart )
		{
			usedLifeCash = 0;
		}
		else
		{
			usedLifeCash ++;
		}
		
		PlayerPrefs.SetInt("UsedLifeCash", usedLifeCash);
	}
	
	public int Crash( int demage)
	{
		// Returns -1 once no lives remain and leaves lives unchanged outside PLAY. Otherwise it
		// applies the damage, and if lives remain it vibrates and starts the 0.5 second cooldown.
		if( lifeCount <= 0 ) return - 1;
		
		if( state  != GameState.PLAY ) return lifeCount;
		
		if( 0 < crashTime ) return lifeCount;	//	반응 시간

		Demage(demage);
		
		if( lifeCount <= 0 )
		{
			print("state = " + state);
			return lifeCount;
		}
			
		Handheld.Vibrate();
		
		crashTime = crashDelay;

		return lifeCount;
	}
	
	public void LoadStage ( int stage )
	{
		// A load already started from this instance blocks any further LoadStage call.
		if( isLoading ) return;
		
		StartCoroutine(LoadStage_(stage));
		isLoading = true;
	}
	
	IEnumerator LoadStage_ ( int stage )
	{
		// The scene name is the theme's stageName with the number appended, for example
		// "NormalStage" + 3; stage 0 always loads "stage0".
		string stageName = GetThemeData(gameMode).stageName + stage;
		print("Load : " + stageName);
		
		if ( stage == 0 )
		{
			stageName = "stage0";
		}

		yield return Application.LoadLevelAsync(stageName);
	}
	
	public void Retry()
	{
		car.Restart();
		StartLevel();
		SmoothFollow follow = GetComponent<SmoothFollow>();
		follow.Init();
	}
	
	public void GoMenu(MainGUI.GUIState state = MainGUI.GUIState.Main)
	{
		startState = state;
		LoadStage(0);
	}
	
		
	public void FinishedIntroCamera()
	{	
		camera.enabled = true;
		
		GameGUI.instance.ChangeState(GameGUI.GameState.Ready);
		GameGUI.instance.StartCountDown();
					
	}

	public void RevertPark()
	{
		GameGUI.instance.ShowRevert(true);
	}

	/// <summary>
	/// Reads the published version and hideAdmobStage from Config. If the menu is in its Update
	/// state, it shows the update popup or checks update files.
	/// </summary>
	public void LoadedConfig()
	{
		Config config = GetComponent<Config>();
		
		newVersion = config.GetValue("Update", "version");
		
		Debug.LogWarning("newVersion : " + newVersion + ", Version : " + sversion);
		
		hideAdmobStage = config.GetInt("Game", "hideAdmobStage");
		
		print("Game.hideAdmobStage = " + hideAdmobStage);

		if( MainGUI.instance != null )
		{
			MainGUI.instance.ChangeState(Game.startState);
			
			if( MainGUI.instance.state == MainGUI.GUIState.Update )
			{
				if( IsNeedUpdate() )
				{
					MainGUI.instance.ShowUpdatePopup(true);
					
				}
				else 
				{
					CheckUpdate();
				}
			}	
		}
	}
	
	public void CheckUpdate()
	{
		Updater.instance.CheckUpdateFile(FinishUpdateFile);
	}
	
	public void FinishUpdateFile(int failCount)
	{
		// Any failed file is reported and the whole check runs again, repeating until it comes
		// back with no failures.
		if( 0 < failCount )
		{
			MainGUI.instance.ShowMessage("Failed updates.. Please check network.");
			CheckUpdate();
		}
		else
		{
			MainGUI.instance.ChangeState(MainGUI.GUIState.Main);
		}
	}
	
	public bool IsNeedUpdate()
	{
		print ("version = " + sversion);
		print ("newVersion = " + newVersion);
		
		// Plain string comparison, so any difference from sversion counts as needing an update.
		return ( sversion != newVersion );
	}
	
	public void CheckLogIn()
	{
		string nick = PlayerPrefs.GetString("Nick");
		
		// A saved nick sends the menu to the LogIn state; only without one does the unsynced
		// progress get queued and sent.
		if( 0 < nick.Length )	MainGUI.instance.ChangeState(MainGUI.GUIState.LogIn);
		else
		{
			if( PlayerPrefs.GetInt("SyncData") != 1 )
			{
				SendSyncData();
			}
		}
	}
	
	IEnumerator HideAdMob(float delay)
	{
		yield return new WaitForSeconds(delay);
		NGAdmob.Hide();
	}
	
	//	str = "stage2"
	//	retrun 2;
	int Name2Stage( string  name)
	{
		// Keeps the last two characters and drops the first when it fails IsNumber. "stage2" gives
		// "e2", which sorts after "9", so "2" is parsed; "stage12" gives 12.
		string str = name.Substring(name.Length - 2);
		
		if( !IsNumber(str) )
		{
			str = str.Substring(1);
		}
		
		return int.Parse( str );
	}
	
	bool IsNumber(string text)
	{	
		// Only tests that the text sorts between "0" and "9" as strings, which is enough to tell a
		// digit first character from a letter.
		if( 0 <= text.CompareTo("0") && text.CompareTo("9") <= 0)
		{
			return true;
		}
	
		return false;
	}
}
