/*
 * Draws a 197 by 28 logo button against the right edge of RP3D.lcdWidth; clicking opens a web
 * page.
 */
using UnityEngine;

public class DorvotroGUI : MonoBehaviour {
    public Texture dorvotroLogo;
    public GUIStyle gs;

    void OnGUI()
    {
        GUI.depth = 1;

        if (GUI.Button(new Rect(RP3D.lcdWidth - 197, 0, 197, 28), dorvotroLogo, gs))
        {
            Application.OpenURL("http://www.vendor.example");
        }
    }
}
