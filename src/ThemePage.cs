/*
 * Difficulty picker. Each difficulty button sets the game mode and then opens the Stage page,
 * while Back and Hot switch pages directly.
 */
using UnityEngine;

public class ThemePage : MonoBehaviour {

    // Use this for initialization
	void Start () {
        
	}
    // Update is called once per frame
	void Update () {
	
	}

    public void ClickedBack()
    {
        MainGUI.instance.ChangeState(MainGUI.GUIState.Main);
    }

    public void ClickedHot()
    {
        MainGUI.instance.ChangeState(MainGUI.GUIState.Hot);
    }

    public void ClickedEasy()
    {
        Game.instance.ChangeTheme(Game.GameMode.EASY);
        ClickedTheme();
    }

    public void ClickedNormal()
    {
        Game.instance.ChangeTheme(Game.GameMode.NORMAL);
        ClickedTheme();
    }

    public void ClickedChallenge()
    {
        Game.instance.ChangeTheme(Game.GameMode.CHALLENGE);
        ClickedTheme();
    }

    public void ClickedMaster()
    {
        Game.instance.ChangeTheme(Game.GameMode.MASTER);
        ClickedTheme();
    }

    public void ClickedMasterS()
    {
        Game.instance.ChangeTheme(Game.GameMode.MASTERS);
        ClickedTheme();
    }

    /// <summary>
    /// The mode must be set before this call, because entering Stage builds its buttons from
    /// Game.instance.GetGameMode().
    /// </summary>
    void ClickedTheme()
    {
        MainGUI.instance.ChangeState(MainGUI.GUIState.Stage);
    }
}
