/*
 * Result popup. Show sets the title sprite and trophy texture from the award number, the finishing
 * time from GameGUI and the best-lap badge. Its buttons retry, go to the next level or return to
 * the stage menu.
 */
using UnityEngine;

public class SuccessPage : MonoBehaviour 
{
    public UISprite spTitle;
    public UITexture txTrophy;

    public UILabel lbTime;
    public UISprite spBestLapTime;

	// Use this for initialization
	void Start () 
	{	
	    bStart = true;
	}
    bool bStart = false;
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public void Show( int award, bool isBest )
    {
        spTitle.spriteName = "titleResult" + award;
        // The texture is loaded from Resources by path on each call, e.g. award 2 loads
        // "Main/original-next-shield-trophy2".
        txTrophy.mainTexture = (Texture2D)Resources.Load("Main/original-next-shield-trophy" + award, typeof(Texture2D));
        lbTime.text = MainGUI.TimeToString(GameGUI.instance.GetGameTime());
        spBestLapTime.gameObject.SetActive(isBest);
    }

    public void ClickedRestart()
    {
        GameGUI.instance.Retry();
    }

    public void ClickedNext()
    {
        GameGUI.instance.ShowLoading(true);
        Game.instance.NextLevel();
    }

    public void ClickedMenu()
    {
        GameGUI.instance.ShowLoading(true);
        Game.instance.GoMenu(MainGUI.GUIState.Stage);
    }

    void OnEnable()
    {
        print("OnEnable..");
        // The first OnEnable runs before Start, so the time is refreshed only on later
        // activations.
        if (!bStart)
            return;

        lbTime.text = MainGUI.TimeToString(GameGUI.instance.GetGameTime());

    }
}
