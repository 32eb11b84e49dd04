/*
 * Prepares CrossPlugin at start and shows it on Escape, but only while a Prefabs/ChinaVersion
 * resource exists.
 */
using UnityEngine;

public class Demo : MonoBehaviour {
	// Use this for initialization
	void Start () {
		CrossPlugin.Prepare("YOUR_CROSSPLUGIN_ID");
	}
	
	void OnGUI () {

	}

	void Update () 
	{
		if( Resources.Load("Prefabs/ChinaVersion") != null )
		{
			if( Input.GetKeyDown(KeyCode.Escape))
			{
				CrossPlugin.Show ();
			}
		}
	}
}
