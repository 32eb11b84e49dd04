using UnityEngine;

public class AnimationTrigger : MonoBehaviour {

    public GameObject obj;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void MsgEntered( int index )
    {
        if( index == 1 )
            obj.animation.Play( "C_stage2_mod" );
        else
            obj.animation.Play("C_stage2_mod2");
    }
}
