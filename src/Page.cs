using UnityEngine;

public class Page : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public virtual void Init()
	{}

	// Update is called once per frame
	void Update () {
	
	}
}
