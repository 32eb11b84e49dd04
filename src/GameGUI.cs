/*
 * Drives the in-game HUD: Awake publishes the instance, Start shows the Ready page, and
 * StartCountDown runs a one-second coroutine chain that, after three ticks, switches to the Play
 * page and calls Game.instance.Go. While the timer runs, Update accumulates play time in
 * milliseconds and, on the Play page, grades it into a trophy each frame. Step, life, success,
 * fail and revert updates are forwarded to the PlayPage component on the Play page, and the zoom
 * methods switch the main camera's follow distance between two stored values.
 */
using UnityEngine;
using System.Collections;

public class GameGUI : MonoBehaviour {
	public enum GameState {
		Ready,
		Play,
	};
	public GameState state;
	static GameGUI _instance;
	
	private int countDown = 3;
	public int limitSeconds = 60;
	
	public UILabel lbCountDown;
	/// <summary>
	/// Indexed by GameState value, so element 0 is the Ready page and element 1 the Play page.
	/// </summary>
	public GameObject[] pages;
	public Gear gear;
	public GameObject loading;
	
	/// <summary>
	/// Elapsed play time in milliseconds.
	/// </summary>
	private float gameTime = 0;
	
	private bool isCountDown=false;
	
	/// <summary>
	/// The timer stays stopped until StartTime or Restart clears this flag.
	/// </summary>
	private bool bTimeStop = true;
	
	private bool isZoomIn = true;
	
	private float distZoomIn;
	private float distZoomOut;
	
	//------------------------------------------
	public static GameGUI instance{
		get {return _instance;}
	}
	//---------------------------------------------
	public void ChangeStep(int currentStep, int totalStep){
		// The Play page must carry a PlayPage component.
		pages[(int)GameState.Play].GetComponent<PlayPage>().ChangeStep(currentStep, totalStep);
	}
	public void ShowLoading(bool show){
		loading.SetActive(show);
	}
	public void ShowRevert(bool show){
		if (show) pages[(int)GameState.Play].GetComponent<PlayPage>().ShowRevert();
		else pages[(int)GameState.Play].GetComponent<PlayPage>().goRevert.SetActive(false);
	}
	//---------------------------------------------
	public void SetZoomOut(float dist){
		distZoomOut = dist;
	}
	public void SetZoomIn(float dist){
		distZoomIn = dist;
	}
	public void ZoomIn(){
		SmoothFollow follow = GameObject.Find("Main Camera").GetComponent<SmoothFollow>();
		if(follow) follow.ChangeDistance(distZoomIn);
		
		isZoomIn = true;
	}	
	public void ZoomOut(){
		SmoothFollow follow = GameObject.Find("Main Camera").GetComponent<SmoothFollow>();
		if(follow) follow.ChangeDistance(distZoomOut);
		
		isZoomIn = false;
	}	
	public void ToggleZoom(){
		if(isZoomIn){
			ZoomOut();
		}else if(  isZoomIn == false){
			ZoomIn();	
		}
	}
	public void StartTime(){
		gameTime = 0;
		bTimeStop = false;
	}
	public void Restart(){
		isCountDown = false;
		Time.timeScale = 1.0f;
		bTimeStop = false;
		gear.ChangeGear(true);
		
		ShowLoading(false);
	}
	public int GetGameTime(){
		// The int cast applies to gameTime before dividing, giving hundredths of a second: 12345.6
		// ms becomes 12345, then 1234.
		return (int)gameTime / 10;
	}
	//--------------------------------------------------
	public void ClickSkip(){
		if(isCountDown) return;
		ChangeCamera();
		
		StartCountDown();
	}
	public void StartCountDown(){
		// Guards against running a second countdown chain while one is active.
		if(isCountDown) return;
		
		isCountDown = true;
		lbCountDown.text = "3";
		StartCoroutine(CountDown(1.0f));
	}
	public void ChangeState(GameState state){
		for(int i=0; i<pages.Length; i++){
			pages[i].SetActive(false);
		}
		pages[(int)state].SetActive(true);	
		this.state = state;
	}
	public void ChangeLife(int life){
		pages[(int)GameState.Play].GetComponent<PlayPage>().ChangeLife(life);
	}
	public void Stop(){
		bTimeStop = true;
	}
	public void Success(int award, bool bNewRecord){
		Stop();
		pages[(int)GameState.Play].GetComponent<PlayPage>().Success(award, bNewRecord);
	}
	public void Fail(){
		Stop();
		pages[(int)GameState.Play].GetComponent<PlayPage>().Fail();
	}
	public void Retry(){
		Game.instance.Retry();
		pages[(int)GameState.Play].GetComponent<PlayPage>().Init();
		ChangeState(GameState.Ready);
		
		StartCountDown();
	}
	//---------------------------------
	void CheckTrophy(){
		int trophy = (int)Game.Award.BRONZE;
		// Times are compared in hundredths, so a goldTime of 30 awards gold below 3000, that is
		// under 30 seconds.
		if(GetGameTime() < Game.instance.goldTime * 100f){
			trophy = (int)Game.Award.GOLD;
		}else if(GetGameTime() < Game.instance.silverTime * 100f){
			trophy = (int)Game.Award.SILVER;
		}
		pages[(int)GameState.Play].GetComponent<PlayPage>().ChangeTrophy(trophy);
	}
	//-------------------------------
	void ChangeCamera(){
		Game.instance.introCamera.Disable();
		Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
		cam.enabled = true;
		
		Game.instance.FinishedIntroCamera();
	}
	//---------------------------------------------------
	IEnumerator CountDown(float delay){
		yield return new WaitForSeconds(delay);
		countDown--;
		
		// Each pass reschedules itself until the count reaches zero; the count is reset to 3
		// before the label update below, so the label shows "3" once play begins.
		if(0 < countDown){
			StartCoroutine(CountDown(1.0f));
		}else {
			ChangeState(GameState.Play);
			Game.instance.Go ();
			countDown = 3;
		}
		lbCountDown.text = countDown.ToString();
	}
	//--------------------------------------------------
	void Awake () {
		_instance = this;
		
	}
	//--------------------------------------------------
	void Start () {
		ChangeState(GameState.Ready);
		lbCountDown.text = string.Empty;
		
		ShowLoading(false);
	}
	//--------------------------------------------------
	// Update is called once per frame
	void Update () {
		if(bTimeStop ==false){
			// Time.deltaTime follows Time.timeScale, so the Escape pause below also freezes this
			// timer until Restart sets the scale back to 1.
			gameTime += Time.deltaTime * 1000;
			
		}
		
		if(state==GameState.Play){
			CheckTrophy();
		}
		
		// The Escape handling only runs when no Prefabs/ChinaVersion resource can be loaded.
		if(Resources.Load("Prefabs/ChinaVersion") == null) {
			if(Input.GetKeyDown(KeyCode.Escape)){
				Time.timeScale = 0;
				ExitAdManager exitManager = GameObject.Find("GameGUI").GetComponent<ExitAdManager>();
				if (exitManager != null) {
					exitManager.Show();
				}
			}
		}
	}
}
