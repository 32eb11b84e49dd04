/*
 * Shows a downloaded ad image on this object's UITexture and opens the stored link when clicked;
 * Show hides the texture until the new download succeeds.
 */
using UnityEngine;
using System.Collections;

public class ExitAd : MonoBehaviour {

	//獲取廣告內容
	public string link;
	public void Clicked()
	{
		Application.OpenURL( link );
	}
	//獲取廣告網址、以及上層要開啟連結
	public void Show( string url , string link )
	{
		this.link = link;

		UITexture t = GetComponent< UITexture >();
		t.enabled = false;
		print ( "url = " + url );
		// Stopping earlier downloads keeps an older, slower request from replacing the newer
		// image.
		StopAllCoroutines();
		StartCoroutine( DownloadAd( url ) );
	}
	//下載圖片
	private IEnumerator DownloadAd( string url )
	{
		WWW www = new WWW( url );
		yield return www;
		if ( www.error == null )
		{
			UITexture uItex = gameObject.GetComponent<UITexture>();
			uItex.mainTexture = www.texture;
			UITexture t = GetComponent< UITexture >();
			t.enabled = true;
		}
		else
		{
			print ( "DownloadAd : " + www.error );
		}
		
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
