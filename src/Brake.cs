using UnityEngine;

public class Brake : MonoBehaviour {
	
    void OnPress(bool isDown)
    {
        if( null != RP3D.GetDorvotroCar())
        {
            RP3D.GetDorvotroCar().SetBrake(isDown);
        }
    }

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
