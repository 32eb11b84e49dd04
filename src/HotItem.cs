using UnityEngine;

public class HotItem : MonoBehaviour {
	
	public string url;
	
	/// <summary>
	/// The click is logged even when url is empty, but only a non-empty url is opened.
	/// </summary>
	void OnClick(){
		if(GoogleAnalytics.instance != null)
			GoogleAnalytics.instance.LogScreen("Hot : " + url);
		
		if(url!=null && 0 < url.Length){
			Application.OpenURL(url);
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
