using UnityEngine;

public class BoxCollisionController : MonoBehaviour
{
	void	OnTriggerEnter(Collider collider)
	{
		var g = (GroundCollisionController) collider.GetComponent(typeof(GroundCollisionController));
		print("OnTrigger : g = " + g);
        
        if ( null == g )
        {
            return;
        }

        Game.instance.Crash(5);
	}

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update()
    {
	
	}
}
