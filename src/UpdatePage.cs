/*
 * Drives an update popup: each frame it shows download progress or clears the label, OK opens a
 * configured link, and Close hides the popup and then asks the game to check for updates again.
 */
using UnityEngine;

public class UpdatePage : MonoBehaviour
{
	private const string UpdateURL = "test";

	public GameObject goPopup;
	public UILabel lbMessage;

	public void ShowMessage( string text )
	{
		lbMessage.text = text;
	}

	public void ShowPopup( bool show )
	{
		goPopup.SetActive( show );
	}

	public void ClickedOK()
	{
		// The link is read from the uLink key of the Notice config section each time OK is
		// clicked.
		string url = Config.instance.GetValue("Notice", "uLink");
		print("url = " + url);
		Application.OpenURL(url);
	}

	public void ClickedClose()
	{
		MainGUI.instance.ShowUpdatePopup(false);
		Game.instance.CheckUpdate();
	}

	void Award()
	{
		ShowPopup(false);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
		// Updater may not exist yet; in that case, or when no download is running, the label is
		// cleared.
		if( Updater.instance != null && Updater.instance.isDownloading )
		{
			ShowMessage("Downloading... (" + NG.FileManager.instance.downloadRate + ")");
		}
		else
		{
			ShowMessage( string.Empty );
		}
	}
}
