/*
 * Static wrapper over the AdMobAndroid plugin for banner and interstitial ads. Init picks the
 * banner and interstitial IDs depending on whether a "Prefabs/ChinaVersion" resource loads, and
 * initializes the plugin once. CreateBanner and RequestInterstitial use those stored IDs, so Init
 * must run first. Show creates the banner on its first call and only unhides it afterwards.
 * ShowFull needs a scene instance, which it uses to run a coroutine that polls for a ready
 * interstitial.
 */
using UnityEngine;
using System.Collections;

public class NGAdmob : MonoBehaviour {	
	private static NGAdmob _instance = null;
	private static NGAdmob instance {
		get {
			return _instance;
		}
	}
	
	void Awake () {
		// A second component only logs here, and the newest Awake still replaces the static
		// instance.
		if (_instance != null)
			Debug.Log("NGAdmob is already exist.");
		
		_instance = this;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	public static void Init () {
		// The init flag makes repeated calls do nothing. Only the first call picks the IDs and
		// calls AdMobAndroid.init.
		if (init)
			return;

		print ("NGAdmob::Init");
		
		if (null == Resources.Load ("Prefabs/ChinaVersion")) {
			id = "YOUR_ADMOB_BANNER_ID";
			fullID = "YOUR_ADMOB_INTERSTITIAL_ID";
		} else {
			id = "YOUR_ADMOB_CHINA_BANNER_ID";
			fullID = "YOUR_ADMOB_CHINA_INTERSTITIAL_ID";
		}
		
		AdMobAndroid.init(id);
		init = true;
		
		Debug.Log ("AdmobManager:Init");
	}
	
	public static void CreateBanner () {
		print ("NGAdmob::CreateBanner");
		AdMobAndroid.createBanner(id, AdMobAndroidAd.phone320x50, AdMobAdPlacement.BottomCenter);
	}
	
	public static void Show () {
		Debug.Log ("NGAdmob:Show");
		// The banner is created once. Later calls pass false to hideBanner to reveal it again,
		// while Hide passes true.
		if (created == false) {
			CreateBanner ();
			created = true;
		} else {
			AdMobAndroid.hideBanner (false);
		}
	}
	
	public static void ShowFull (float delay) {
		// Coroutines need a MonoBehaviour. Without an instance, nothing is requested or shown.
		if (instance == null)
			return;

		print ("ShowFull");
		RequestInterstitial ();
		
		instance.StartCoroutine (instance.DisplayFull(delay));
	}

	/// <summary>
	/// Each attempt waits delay seconds. When the ad is not ready yet, a new coroutine starts for
	/// another attempt, and this code sets no limit on the number of retries.
	/// </summary>
	public IEnumerator DisplayFull (float delay) {
		yield return new WaitForSeconds(delay);

		if (isInterstitialReady ()) {
			DisplayInterstitial ();
		} else {
			instance.StartCoroutine (instance.DisplayFull(delay));
		}
	}
	
	public static void Hide () {
		print ("NGAdmob::Hide");
		AdMobAndroid.hideBanner(true);
		Debug.Log("AdmobManager:Hide");
	}
	
	public static void RequestInterstitial () {
		print ("NGAdmob::RequestInterstitial");
		AdMobAndroid.requestInterstital(fullID);
		Debug.Log("AdmobManager:RequestInterstitial - " + fullID);
	}
	
	public static bool isInterstitialReady () {
		return AdMobAndroid.isInterstitalReady();
	}
	
	public static void DisplayInterstitial () {
		Debug.LogError ("DisplayInterstitial Full - " + fullID);

		AdMobAndroid.displayInterstital();
		
		Debug.Log ("AdmobManager:DisplayInterstitial");
	}
	
	private static string id = "";
	private static string fullID = "";
	private static bool created = false;
	private static bool init = false;
}
