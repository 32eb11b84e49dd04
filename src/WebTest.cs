/*
 * On Start, runs a coroutine that downloads url with WWW and applies the result as this renderer's
 * main texture.
 */
using UnityEngine;
using System.Collections;

public class WebTest : MonoBehaviour {

    public string url;
	// Use this for initialization
	void Start () {
        print("WebTest");

        StartCoroutine( Test() );
	}
    IEnumerator Test()
    {
        WWW www = new WWW(url);

        yield return www;
        renderer.material.mainTexture = www.texture ;
    }
}
