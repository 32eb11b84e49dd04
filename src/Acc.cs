using UnityEngine;

public class Acc : MonoBehaviour 
{	
	// press event handler
	void OnPress( bool isDown )
	{
		if ( null != RP3D.GetDorvotroCar () )
			RP3D.GetDorvotroCar().SetAcc( isDown );
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
