using UnityEngine;

public class UVAnimation : MonoBehaviour {
    public float scrollSpeedX;
    public float scrollSpeedY;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {

        Vector2 pos = new Vector2(Float2OffsetValue(Time.time * scrollSpeedX), Float2OffsetValue(Time.time * scrollSpeedY));


        renderer.material.SetTextureOffset("_MainTex", pos);
	}
    float Float2OffsetValue(float  f)
    {
        // Keeps only the fractional part so the offset wraps; 2.75 gives 0.75, and -1.25 gives
        // -0.25.
        return f - (int)f; 
    }
}
