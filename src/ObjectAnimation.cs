using UnityEngine;

/// <summary>
/// An animated object of a stage: Game.Go enables every one, which starts its animation.
/// </summary>
public class ObjectAnimation : MonoBehaviour {

	public void Enable(bool enable)
	{
		if( enable )
			animation.Play();
		else
			animation.Stop();
	}
}
