/*
 * Downloads the files listed in the Config section "Update", under the keys count and file0 to
 * file(count-1), into Application.persistentDataPath. A file is skipped when one with the same
 * name already exists there. The downloads run through FileManager.DownloadData as a coroutine on
 * this component. When they finish, Downloaded forwards the fail count to the stored callback and
 * clears isDownloading. A Config component must be on the same GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class Updater : MonoBehaviour {

	public bool isDownloading = false;

	public delegate void delegateDownloaded (int failCount);
	private delegateDownloaded function;
	private static Updater _instance;
	void Downloaded (int failCount) {
		if (function != null)
			function (failCount);

		isDownloading = false;
	}

	public static Updater instance {
		get {
			return _instance;
		}
	}
	
	public void CheckUpdateFile (delegateDownloaded function = null) {
		// Each call replaces the stored callback. When nothing needs downloading, the callback
		// gets 0 at once and isDownloading is left as it was.
		this.function = function;

		Config config = GetComponent<Config>();
		int count = config.GetInt ("Update", "count");
		string dir = Application.persistentDataPath + "/";
		print ("dir = " + dir);

		List<string> list = new List<string>();
		for (int i=0;i<count;i++) {
			string url = config.GetValue ("Update", "file" + i);

			// Only the file name from the URL is checked, so ".../a/b.png" looks for dir +
			// "b.png". An existing file is never downloaded again.
			if (NG.FileManager.Exist (dir + System.IO.Path.GetFileName (url)) == true)
				continue;

			list.Add (url);
		}

		if (0 < list.Count) {
			isDownloading = true;
			StartCoroutine (NG.FileManager.instance.DownloadData (list, dir, Downloaded));
		} else {
			if (function != null)
				function (0);
		}
	}

	void Awake () {
		// The most recent Awake wins the static instance.
		_instance = this;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
