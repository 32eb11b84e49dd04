using UnityEngine;

/// <summary>
/// Viewport camera sets the correct rendering boundaries for a camera that's attached with it.
/// This is useful when you want to have your NGUI panel as well as game objects with colliders
/// responding only to interactions within a specific part of the screen.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// When left unset, Start falls back to Camera.main; its screen points place the two corner
	/// transforms.
	/// </summary>
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;
	
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			// Screen y grows upward, so the bottom-right corner gives the rect's lower edge and
			// tl.y - br.y gives its height.
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
	
			// Normalized viewport rect, e.g. tl (100,500), br (300,200) on 400x600 gives x .25, y
			// .33, w .5, h .5.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
	
			// Scaling by the rect height keeps world units per pixel fixed: a half-height viewport
			// halves the size.
			float screenSize = fullSize * rect.height;
	
			if (rect != mCam.rect)
			{
				mCam.rect = rect;
			}
	
			if (mCam.orthographicSize != screenSize)
			{
				mCam.orthographicSize = screenSize;
			}
		}
	}
}
