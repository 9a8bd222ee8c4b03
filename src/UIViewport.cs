/*
 * On every late update, projects the two marker transforms through the source camera and fits this
 * camera's normalized viewport and orthographic size to the box between them; if either marker is
 * unset, nothing changes.
 */
using UnityEngine;

/// <summary>
/// This script, when attached to a camera object, will ensure that it never sees parts of the screen marked by the specified transforms.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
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
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right marker gives the bottom edge; e.g. tl
			// (100,500) and br (300,200) on a 1000x1000 screen give rect (0.1, 0.2, 0.2, 0.3).
			Rect rect = new Rect(
				tl.x / Screen.width,		// Left
				(br.y / Screen.height),		// Bottom
				(br.x - tl.x) / Screen.width,	// Width
				(tl.y - br.y) / Screen.height);	// Height

			float size = fullSize * rect.height;

			if (rect != mCam.rect) { mCam.rect = rect; }
			if (mCam.orthographicSize != size) { mCam.orthographicSize = size; }
		}
	}
}
