using UnityEngine;

public class LoadTexture : MonoBehaviour {
	
	public string file;
	bool isCreated = false;
	
	/// <summary>
	/// The texture loads only on the first enable. A missing file leaves mainTexture null.
	/// </summary>
	void OnEnable(){
		if(isCreated) return;
		
		string bgPath = Application.persistentDataPath + "/" + file;
		Texture2D bgTexture = HotPage.LoadPNG(bgPath);
		GetComponent<UITexture>().mainTexture = bgTexture;
		
		isCreated = true;	
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
