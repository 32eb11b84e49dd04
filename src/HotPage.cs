/*
 * Builds a list of promoted items from PNGs in the persistent data folder, once, the first time
 * the page is enabled; each item gets an image and a link URL read from the "Hot" config section.
 */
using UnityEngine;
using System.IO;

public class HotPage : MonoBehaviour {
	
	public UIGrid grid;
	public UITexture txBG;
	public UITexture txItem;
	
	bool isStart = false;
	bool isCreated = false;
	
	/// <summary>
	/// Returns null when the file is missing; LoadImage resizes the 2x2 placeholder to the image's
	/// own size.
	/// </summary>
	public static Texture2D LoadPNG(string filePath) { 
		
		Texture2D tex = null;
		if (File.Exists(filePath))
		{
			byte[] fileData = File.ReadAllBytes(filePath);
			tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
			tex.LoadImage(fileData);
		}
		return tex;
	}
	public void ClickedBack(){
		MainGUI.instance.ChangeState (MainGUI.GUIState.Theme);
	}
	void CreatePage(){
		if(isCreated) return;
		
		print("CreatePage...");
		string bgPath = Application.persistentDataPath + "/HOT_background_001.png";
		Texture2D bgTexture = LoadPNG(bgPath);
		txBG.mainTexture = bgTexture;
		
		int count = Config.instance.GetInt("Hot", "count");
		for(int i=0; i<count; i++){
			string path = Config.instance.GetValue("Hot", i.ToString());
			string url;
			// A Chinese system language reads the chinesURL keys instead of the url ones.
			if (Application.systemLanguage.ToString() == "Chinese"){
				url = Config.instance.GetValue("Hot", "chinesURL" + i);
			} else {
				url = Config.instance.GetValue("Hot", "url" + i);
			}
			UITexture tx = NGUITools.AddChild(grid.gameObject, txItem.gameObject).GetComponent<UITexture>();
			
			string itemPath = Application.persistentDataPath + "/" + path;
			Texture2D itemTexture = LoadPNG(itemPath);
			tx.mainTexture = itemTexture;
			// Items are stacked 300 units apart downward, so item 2 sits at y = -600.
			tx.transform.localPosition = new Vector3(0, -300 * i, 0);
			tx.GetComponent<HotItem>().url = url;
		}
		isCreated = true;
	}
	void OnEnable(){
		print("OnEnable = " + isStart);
		if(isCreated == false) {
			CreatePage();
		}
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
