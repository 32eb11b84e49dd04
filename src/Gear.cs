/*
 * A drive/reverse toggle button. Each release flips gearD, and ChangeGear then sets the background
 * sprite, shows the D or R indicator, and passes the gear to RP3D's car when one exists. Start
 * hides R to match the initial drive setting.
 */
using UnityEngine;

public class Gear : MonoBehaviour {

	public UISprite m_uspBG;
	
	public GameObject m_goD;
	
	public GameObject m_goR;
	
	string gearDname = "gearD";
	string gearRname = "gearR";
	
	bool gearD = true;
	
	// Use this for initialization
	void Start () {
	
		m_goR.SetActive(false);
	}
	
	public void ChangeGear(bool isDrive)
	{
		gearD = isDrive;
		
		if (gearD)
		{
			m_uspBG.spriteName = gearDname;
			m_goD.SetActive(true);
			m_goR.SetActive(false);
            if (null != RP3D.GetDorvotroCar())
            {
                RP3D.GetDorvotroCar().SetGear(true);
            }
		}
		else
		{
			m_uspBG.spriteName = gearRname;
			m_goD.SetActive(false);
			m_goR.SetActive(true);
            if (null != RP3D.GetDorvotroCar())
            {
                RP3D.GetDorvotroCar().SetGear(false);
            }
		}
	}
	
	void OnPress(bool isDown)
	{
		// Toggling on release rather than on press makes each tap switch the gear exactly once.
		if(!isDown)
		{
			gearD = !gearD;
			ChangeGear(gearD);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	
	}
}
