/*
 * Runs a parking level made of ordered zones, where only the zone for the current step is active.
 * Each frame, Update checks whether the car is inside that zone with its heading within 90 degrees
 * of the zone's heading. Holding that for more than 0.2 seconds counts as a step success. A
 * success reports the step to Game, then shows the next zone or clears the level after the last
 * one. In random mode, Init picks one zone n and sets both the current and total step to n, so a
 * single park clears the level.
 */
using UnityEngine;

public class ParkingTrigger : MonoBehaviour {
    public bool randomParkingZone = false;
    public ParkingZoneTrigger[] parkingZone;
    public bool bSendMessage = false;
    private int successStep = 0;
    private float parkingTime = 0;
    private int totalStep = 1;
    /// <summary>
    /// Because it is static, every ParkingTrigger instance shares this step.
    /// </summary>
    private static int currStep = 1;
    public void RestartZone()
    {
        foreach( ParkingZoneTrigger p in parkingZone)
        {
            p.Restart();
        }
    }
    public void Restart()
    {
        Init();
    }
    private void Init()
    {
        currStep = 1;
        successStep = 0;
        if( randomParkingZone )
        {
            // Random.Range with int arguments excludes its upper bound, so n runs from 1 to the
            // zone count.
            int n = Random.Range( 1, parkingZone.Length+1 );
            ShowParkingZone(n );
            totalStep = n;
            currStep = n;
        }
        else
        {
            ShowParkingZone( 1 );

            Game.instance.SetTotalStep( totalStep );
        }
    }
	// Use this for initialization
	void Start () {
        totalStep = parkingZone.Length;
        Init();
    }
	
	// Update is called once per frame
	void Update () {
        if( successStep == currStep ) return;
        if( parkingZone[currStep-1].IsEnter() )
        {
            Transform t = RP3D.GetDorvotroCar().transform;
            // Example: a car at 350 degrees and a zone at 10 give 340, which is above 270, so the
            // car counts as facing the same way; a difference of 180 counts as reversed.
            float angle = Mathf.Abs(  t.eulerAngles.y - parkingZone[currStep-1].transform.eulerAngles.y);
 
            if(angle < 90 || 270 < angle )
            {
                if( 0.2f < parkingTime )
                {
                    Success();
                    parkingTime = 0;
                }
                else
                {
                    parkingTime += Time.deltaTime;
                }   
            }
            else
            {
                Game.instance.RevertPark();
            }
        }
        else
        {
            parkingTime = 0;
        }
	}
    private void ShowParkingZone( int step)
    {
        for( int i=0; i < parkingZone.Length;i++)
        {
            if( step == i+1)
            {
                parkingZone[i].gameObject.SetActive(true);
                parkingZone[i].Enable(true);
            }
            else
            {
                parkingZone[i].gameObject.SetActive( false );
            }
        }
    }
    private void Success()
    {
        int nextStep = 0;

        Game.instance.SetCurrStep( currStep );
        print( "currStep = " + currStep);
        print( "totalStep = " + totalStep );
        if( currStep ==  totalStep )
        {
            Game.instance.ClearLevel();

            nextStep = currStep;

        }
        else
        {

            nextStep = currStep+1;
            ShowParkingZone( nextStep);
        }
        if( bSendMessage )SendMessage("MsgEntered", currStep);
        parkingZone[currStep-1].Enable(false);
        successStep = currStep;
        currStep = nextStep;

    }
}
