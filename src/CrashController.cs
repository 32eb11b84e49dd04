/*
 * When a collision has contacts, this turns impact speed and angle into a 0.5–1 intensity and
 * sends it as a "Crash" message to this object's components.
 */
using UnityEngine;

public class CrashController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnCollisionEnter ( Collision collInfo  )
	{
		if (this.enabled == true && collInfo.contacts.Length > 0 )
        {
			float crashIntensity = Mathf.Clamp01 (collInfo.relativeVelocity.magnitude *0.08f);
            
			// Head-on hits, where the dot product is near 1, keep the full value. A glancing hit
			// at speed 10 gives 0.8 × 0.3 = 0.24, which is then remapped to 0.62.
			crashIntensity*= Mathf.Clamp01(0.3f + Mathf.Abs( Vector3.Dot( collInfo.relativeVelocity.normalized, collInfo.contacts[0].normal )));

            crashIntensity =  crashIntensity * 0.5f + 0.5f;
            
            SendMessage( "Crash" ,crashIntensity);
        }

	}
}
