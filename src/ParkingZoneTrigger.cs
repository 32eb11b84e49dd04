/*
 * Counts the Player-tagged colliders inside this trigger while it is enabled. IsEnter is true only
 * when exactly four are inside, and ParkingTrigger polls it to decide that the car is parked.
 * Enable and Restart both reset the count.
 */
using UnityEngine;

public class ParkingZoneTrigger : MonoBehaviour {
    public GameObject targetMessage;
    public int animationIndex;
    public bool bSendMessage = false;
    public int enteredColliderCount = 0;
    public bool enable = true;
    public void Enable( bool v)
    {
        enable = v;
        enteredColliderCount = 0;
        print( "Enable");
    }
    public void Restart()
    {
        enteredColliderCount = 0;
    }
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	}
    void OnTriggerEnter(Collider other) 
    {
        if( !enable ) return;
        if (other.gameObject.CompareTag("Player")) 
        {
            enteredColliderCount++;
        }
        if(bSendMessage && IsEnter() && targetMessage ) SendMessage("MsgEntered", animationIndex);
    }
    void OnTriggerExit(Collider other) 
    {
        if( !enable ) return;

        if (other.gameObject.CompareTag("Player")) 
        {
            enteredColliderCount--;
            // Clamping at zero stops an exit after a reset, or an enter that was missed, from
            // pushing the count negative.
            enteredColliderCount = Mathf.Max( 0, enteredColliderCount );
        }
    }

    public bool IsEnter()
    {
        return enteredColliderCount == 4;
    }
}
