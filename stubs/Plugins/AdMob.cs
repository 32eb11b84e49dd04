// Stand-in for the AdMob ads plug-in: nothing is shown; the banner and interstitial calls are
// written to the log.
using UnityEngine;

public enum AdMobAndroidAd { phone320x50 }

public enum AdMobAdPlacement { BottomCenter }

public static class AdMobAndroid
{
	static bool interstitialReady;

	public static void init(string publisherId) { Debug.Log("[Ads] init " + publisherId); }

	public static void createBanner(string adUnitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Debug.Log("[Ads] banner created and shown: " + type + " at " + placement);
	}

	public static void hideBanner(bool shouldHide) { Debug.Log(shouldHide ? "[Ads] banner hidden" : "[Ads] banner shown"); }

	public static void requestInterstital(string adUnitId)
	{
		Debug.Log("[Ads] interstitial requested");
		interstitialReady = true;
	}

	public static bool isInterstitalReady() { return interstitialReady; }

	public static void displayInterstital()
	{
		Debug.Log("[Ads] interstitial displayed");
		interstitialReady = false;
	}
}
