/*
 * Garage screen. It shows the trophy total and the list of cars, and Select marks exactly one car
 * as selected. Each time the page is shown again, it reloads the trophy count and each car's lock
 * state from saved game data.
 */
using UnityEngine;

public class GaragePage : MonoBehaviour {

    public GarageCarInfo[]  carInfo;
    public UILabel          lbTrophyCount;

    bool isStart = false;


    // Use this for initialization
	void Start () {

        // OnEnable runs before Start on the first activation, so this flag makes OnEnable skip
        // that first pass and refresh only on later visits.
        isStart = true;

        // 무조건 처음 차가 보이게 잡아 놓자
        Select( 0 );
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ChangeTrophyCount(int count)
    {
        lbTrophyCount.text = count.ToString();
    }

    public void Select(int index)
    {
        print("Select " + index.ToString());
        
        // Exactly one entry ends up selected; an index outside 0..Length-1 deselects every car.
        for (int i = 0; i < carInfo.Length; ++i)
        {
            if (index == i)
                carInfo[i].Select(true);
            else
                carInfo[i].Select(false);
        }
    }

    public void Lock(int index, bool bLock)
    {
        carInfo[index].Lock(bLock);
    }

    public void Clicked1()
    {
        Select(0);
    }

    public void Clicked2()
    {
        Select(1);
    }

    public void Clicked3()
    {
        Select(2);
    }

    public void ClickedBack()
    {
        MainGUI.instance.BackState();
    }

    void OnEnable()
    {
        if (!isStart)
            return;

        // 저장된 데이터로 reset
        int tcount = Game.instance.GetTotalTrophyCount();
        lbTrophyCount.text = tcount.ToString();

        for( int i=0 ; i<carInfo.Length; ++i)
            carInfo[i].CheckLock();
    }
}
