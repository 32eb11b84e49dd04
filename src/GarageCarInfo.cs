/*
 * Garage entry for one car: it stays locked until CheckLock sees enough trophies, and clicks on an
 * unlocked entry select car index via MainGUI.
 */
using UnityEngine;

public class GarageCarInfo : MonoBehaviour {
	
	public int index;
	public int countForUnlock;
	public GameObject goLock;
	public GameObject goSelect;
	
	private bool isLock = true;
	
	public bool IsLock(){
		return isLock;	
	}
	public void Select(bool isSelect){
		goSelect.SetActive(isSelect);
	}
	
	public void Lock(bool isLock){
		this.isLock = isLock;
		
		if(goLock == null){
			return;	
		}
		goLock.SetActive (isLock);
	}
	
	public void CheckLock(){
		// Strictly greater: a countForUnlock of 5 needs 6 trophies.
		if(countForUnlock < Game.instance.GetTotalTrophyCount ()){
			Lock(false);
		}
	}
	
	void OnClick(){
		if(isLock) return;
		MainGUI.instance.ChangeCar(index);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
