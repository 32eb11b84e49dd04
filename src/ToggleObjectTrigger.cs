/*
 * Starts hidden from Awake, then shows this object's renderer on any trigger enter and hides it
 * again on any exit.
 */
using UnityEngine;

public class ToggleObjectTrigger : MonoBehaviour {

    // Use this for initialization
    void Awake()
    {
        renderer.enabled = false;
    }
    void OnTriggerEnter()
    {
        renderer.enabled = true;
    }
    void OnTriggerExit()
    {
        renderer.enabled = false;
    }
}
