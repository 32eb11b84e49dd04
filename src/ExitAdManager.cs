using UnityEngine;
using System.Collections.Generic;

public class ExitAdManager : MonoBehaviour {
	public delegate void delegateClickedCancel();					//取消
	public GameObject	target;										//隱藏對象
	public ExitAd ad;												//顯示廣告
	private int index;												//目前顯示廣告
	public List<string> urls;										//廣告畫面網址
	public List< string > links;									//廣告連結
	private bool show;												//是否顯示
	private delegateClickedCancel function;							//取消時連結
	
	//取消時連結
	public void SetClickedCancel( delegateClickedCancel f )
	{
		this.function = f;
	}
	//取消
	public void ClickedCancel()
	{
		Time.timeScale = 1f;

		Hide();
		if ( function != null )
		{
			function();
		}
	}
	//廣告連結
	public void ClickedBanner()
	{
		Application.OpenURL( links[ index ] );
	}
	//離開
	public void Exit()
	{
		print ( "Quit" );
		Application.Quit();
	}
	//顯示
	public void Show()
	{
		//已經顯示
		if ( show )
		{
			return;
		}

		target.SetActive(true);
		show = true;
	}
	//隱藏
	public void Hide()
	{
		target.SetActive(false);
		show = false;
	}
	//加入畫面
	public void AddURL( string url , string link )
	{
		// Added in pairs so one index selects a matching banner and link.
		urls.Add( url );
		links.Add( link );
	}
	//取得連結
	public string GetLink()
	{
		return links[ index ];
	}
	//亂數挑選畫面
	public string RandomURLIndex()
	{
		// Int Random.Range excludes the upper bound, so index stays below urls.Count; urls must
		// not be empty.
		index = Random.Range( 0 , urls.Count ) ;
		print ("index = " + index );
		return urls[ index ];
	}
	void Awake()
	{
		// Recreating the lists drops any Inspector entries, so AddURL must run after Awake.
		urls = new List<string>();
		links = new List<string>();
	}
	// Use this for initialization
	void Start () {
		//隱藏
		if ( target != null )
		{
			Hide();
		}	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
