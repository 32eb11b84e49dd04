/*
 * Plays the attached intro animation; once it stops, Update disables the camera and notifies Game.
 * Update does nothing until Play sets isPlaying.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public bool isPlaying;

    public void Play()
    {
        animation.Play();
        isPlaying = true;
    }

    public void Disable()
    {
        camera.enabled = false;
        isPlaying = false;
    }

	void Start()
    {
	}
	
	void Update()
    {
        if( !isPlaying )
        {
            return;
        }

        if (false == animation.isPlaying)
        {
            camera.enabled = false;
            isPlaying = false;
            Game.instance.FinishedIntroCamera();
        }
	}
}
