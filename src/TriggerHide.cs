/*
 * Hides every renderer under the listed objects when a Player-tagged collider enters this trigger,
 * and shows them again when it exits. Null entries in the list are skipped.
 */
using UnityEngine;

public class TriggerHide : MonoBehaviour {

    public bool bShow = false;
    public GameObject[] objects;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag != "Player") return;
        foreach (GameObject o in objects)
        {
            if (o != null)
            {
                Renderer[] rs = o.GetComponentsInChildren<Renderer>();

                foreach (Renderer r in rs)
                {
                    r.enabled = false;
                }
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.tag != "Player") return;

        foreach (GameObject o in objects)
        {
            if (o != null)
            {
                Renderer[] rs = o.GetComponentsInChildren<Renderer>();

                foreach (Renderer r in rs)
                {
                    // Enables every child renderer on exit, including any that were already
                    // disabled before the enter.
                    r.enabled = true;
                }
            }
        }
    }
}
