using UnityEngine;

public class DragCamera : MonoBehaviour {
	
	/// <summary>
	/// Forwards NGUI drag deltas to the SmoothFollow on the object named "Main Camera".
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		SmoothFollow follow = GameObject.Find("Main Camera").GetComponent<SmoothFollow>();
		
		if(follow!=null)
			follow.Drag (delta);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
