// Stand-ins for the analytics and cross-promotion plug-ins: they write their calls to the log.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics instance { get; private set; }

	void Awake() { instance = this; }

	public void LogScreen(string title) { Debug.Log("[Analytics] " + title); }
}

public static class CrossPlugin
{
	public static void Prepare(string appId) { Debug.Log("[CrossPlugin] prepared"); }
	public static void Show() { Debug.Log("[CrossPlugin] shown"); }
}
