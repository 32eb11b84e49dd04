/*
 * Caches every Renderer under theObject when it starts. Entering this trigger hides them all, and
 * leaving it shows them again.
 */
using UnityEngine;

public class DisableObjects : MonoBehaviour {
	
	public GameObject theObject;
	private Renderer[] renders;
	

	// Use this for initialization
	 void Start () {
		Component[] temp;
		
		// GetComponentsInChildren also returns theObject's own renderer, not just its children's.
		temp = theObject.transform.GetComponentsInChildren(typeof(Renderer));
		
		renders = new Renderer[temp.Length];
		
		for (int i = 0; i < temp.Length; i++){
			renders[i] = temp[i] as Renderer;
		}
		
		if (renders == null) renders = new Renderer[0];
		
		
	}
	
	void OnTriggerEnter()
	{
		foreach(Renderer ren in renders)
		{
			ren.enabled = false;
		}
	}
	
	void OnTriggerExit()
	{
		foreach(Renderer ren in renders)
		{
			ren.enabled = true;
		}
	}

}
