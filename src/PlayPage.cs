/*
 * In-race HUD. Each frame it shows the race time from GameGUI and counts down the revert notice,
 * while game code pushes step, life, trophy, success and failure updates into its widgets. Pause
 * and Resume switch Time.timeScale between 0 and 1 and swap the pause button for the menu.
 */
using UnityEngine;

public class PlayPage : MonoBehaviour {

    public UILabel lbStageNum;
    public UILabel lbTime;

    public GameObject goReverseParking;
    public GameObject goDrag;

    public GameObject[] goLife;
    public UISprite[] spTrophy;
    public UISprite spZoom;

    public GameObject goPause;
    public GameObject goMenu;
    public GameObject goSuccess;
    public GameObject goFail;

    public GameObject goRevert;

    private float showRevertTime = 0;

    public UILabel lbStep;

    bool isZoomIn = true;
	
    // Use this for initialization
	void Start () {

        lbStageNum.text = Game.instance.currStage.ToString();
        Init();
    }
	
	// Update is called once per frame
	void Update () {
        SetTime(GameGUI.instance.GetGameTime());

        // Time.deltaTime scales with timeScale, so while paused the one-second revert notice does
        // not count down.
        showRevertTime -= Time.deltaTime;
        if (showRevertTime < 0)
            goRevert.SetActive(false);
    }

    public void ChangeStep(int currentStep, int totalStep)
    {
        // A single-step stage hides the label; otherwise, e.g., step 2 of 3 shows "Step 2/3".
        if (totalStep < 2)
            lbStep.text = string.Empty;
        else
            lbStep.text = "Step " + currentStep + "/" + totalStep;
    }

    public void ShowRevert()
    {
        goRevert.SetActive(true);
        showRevertTime = 1;
    }

    public void Fail()
    {
        goFail.SetActive(true);
    }

    public void Success(int award, bool bNewRecord )
    {

        // Data is filled before activation, so the popup already holds it when its OnEnable runs.
        goSuccess.GetComponent<SuccessPage>().Show(award, bNewRecord);
        goSuccess.SetActive(true);
    }

    public void Menu()
    {
        Game.startState = MainGUI.GUIState.Stage;
        Game.instance.LoadStage(0);
    }


    public void Restart()
    {
        GameGUI.instance.Retry();
    }

    public void Pause()
    {
        Time.timeScale = 0.0f;

        goPause.SetActive(false);
        goMenu.SetActive(true);
    }

    public void Resume()
    {
        Time.timeScale = 1.0f;


        goPause.SetActive(true);
        goMenu.SetActive(false);
    }

    public void ResetCamera()
    {
        SmoothFollow c = GameObject.Find("Main Camera").GetComponent<SmoothFollow>();
        c.Rallback();
    }

    public void ToggleZoom()
    {
        isZoomIn = !isZoomIn;

        // The sprite shows the opposite action: while zoomed in it offers "zoomout".
        if( isZoomIn )
            spZoom.spriteName = "zoomout";
        else
            spZoom.spriteName = "zoomin";

        GameGUI.instance.ToggleZoom();
    }

    public void SetTime(int centiseconds)
    {
        lbTime.text = MainGUI.TimeToString(centiseconds);
    }


    public void ChangeLife(int life)
    {
        // Always walks three slots, so goLife needs at least three entries; life 2 shows the first
        // two and hides the third.
        for (int i = 0; i < 3; ++i)
        {
            if (i < life)
                goLife[i].SetActive(true);
            else
                goLife[i].SetActive(false);
        }
    }

    public void ChangeTrophy(int count)
    {
        // The first trophy is always gold; count 2 gives gold, gold, grey, and count 3 or more
        // makes all three gold.
        spTrophy[0].spriteName = "trophy_gold_001";

        if (1 < count)
            spTrophy[1].spriteName = "trophy_gold_001";
        else
            spTrophy[1].spriteName = "trophy_grey_001";

        if (2 < count)
            spTrophy[2].spriteName = "trophy_gold_001";
        else
            spTrophy[2].spriteName = "trophy_grey_001";
    }

    public void Init()
    {
        goReverseParking.SetActive(false);
        goDrag.SetActive(false);
        goSuccess.SetActive(false);
        goFail.SetActive(false);
        // Resume also restores timeScale to 1, so Init clears any pause left over.
        Resume();
    }

}
