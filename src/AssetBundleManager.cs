/*
 * Downloads scene asset bundles from a remote base URL into the persistent data folder, then loads
 * them back from local disk. DownloadScenes fetches sceneName plus ".unity3d", saves the bytes
 * through SaveAssetBundle on success and passes the error (null on success) to the callback. The
 * shared isDownloading flag rejects overlapping downloads and lets GetDownloadRatio report
 * progress, or -1 when idle. LoadAssetBundle reads the saved file through a file URL, keeps the
 * bundle and answers with a "Loaded" SendMessage that is true only when a new bundle loaded. Both
 * are coroutines, so they must run through StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class AssetBundleManager : MonoBehaviour
{
	public delegate void delegateDownLoaded(string error);
	WWW	download = null;
	bool	isDownloading = false;
	AssetBundle bundle;
	delegateDownLoaded function;
	string url = "http://www.vendor.example/RP3D/RP3DCappuccino/";
	
	/// <summary>
	/// Static, so it outlives any one instance; asking for the same scene again skips reloading and
	/// sends Loaded false.
	/// </summary>
	static string LoadedAssetBundleName = string.Empty;
	
	// Use this for initialization
	void Start ()
	{	
	}

	void Update()
	{
		
	}
	
	public float GetDownloadRatio()
	{
		if	(isDownloading)
			return download.progress;
		return -1.0f;	
	}

	public	void	Delete(string name)
	{
		string filename = GetDataPath() + "/" + name + ".unity3d";
		File.Delete(filename);
	}
	
	public	bool	ExistFile(string name)
	{
		// Unlike Delete, no ".unity3d" is appended here, so callers must include the extension.
		string filename = GetDataPath () + "/" + name;
		return File.Exists(filename);
	}
	
	public IEnumerator	LoadAssetBundle(string sceneName)
	{
		print("LoadAssetBundle : sceneName = " + sceneName);
	    print("LoadAssetBundle : LoadedAssetBundleName = " + LoadedAssetBundleName);
	    
	    if (LoadedAssetBundleName.CompareTo(sceneName) != 0 )
	    {
		    string filename = sceneName + ".unity3d";
		    
		    string	url = "file://" + GetDataPath() + "/" + filename;
		    
		    WWW download = new WWW(url);
		    
			yield return download;
	
		    if (download.error != null)
			{
				Debug.LogError(download.error);
		        SendMessage("Loaded", false);
		    }
			else
			{
					print("LoadAssetBundle : url " + url);
				
		        bundle = download.assetBundle;
				SendMessage("Loaded", true);
				
		        Debug.Log("LoadAssetBundle bundle: " + bundle);

		        LoadedAssetBundleName = sceneName;
				print("LoadAssetBundle : sceneName " + sceneName);
		    }
	    }
		else
			SendMessage("Loaded", false);
	}

	public IEnumerator DownloadScenes (string sceneName, delegateDownLoaded function)
	{
		if	(isDownloading)
		{
			print("DownloadScenes : isDownloading...");
			yield break;
		}
		
		string filename = sceneName + ".unity3d";
		download = new WWW(url + filename);
		print("DownloadScenes(" + url + filename + ")");
		isDownloading = true;
		yield return download;
		isDownloading = false;
		
		if	(download.error == null)
			SaveAssetBundle(download.bytes, filename);
		function(download.error);
	}
	
	public	string GetDataPath()
	{
		return Application.persistentDataPath;
	}
	
	void SaveAssetBundle (byte[] byteData, string filename)
	{
		string filePathName = GetDataPath() + "/" + filename;
		
		FileStream fs = new FileStream(filePathName, FileMode.Create);
		
		//파일 맨 첫부분부터 쓰겠다. 
		fs.Seek( 0, SeekOrigin.Begin);
		
		//파일에 찍어내기
		fs.Write(byteData, 0, byteData.Length);
		
		fs.Close();	
	}
}
