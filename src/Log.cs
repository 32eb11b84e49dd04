using UnityEngine;

public class Log : MonoBehaviour {
	
	private static Log _instance;
	
	public static Log instance{
		get { return _instance;}
	}
	
	/// <summary>
	/// Calls before Start assigns the instance are dropped. Each line is appended to the label's
	/// text without limit.
	/// </summary>
	public static void Print(string s){
		if(_instance == null) return;
		
		UILabel label = _instance.GetComponent<UILabel>();
		label.text = label.text + s + "\n";
	}
	
	// Use this for initialization
	void Start () {
		_instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
