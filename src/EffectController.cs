using UnityEngine;

public class EffectController : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
	}
}
