/*
 * Orbits the object this sits on around its vertical axis from touch drags inside the central 60
 * percent of the screen, and feeds vertical drags into the shared SmoothFollowStatic.targetHeight.
 * A coroutine seeds the yaw at 180 and reads the starting height one frame later. Update then adds
 * drag deltas to x and y, clamps both, and eases the rotation toward the target yaw every frame.
 */
using UnityEngine;
using System.Collections;

public class Camera_Rotate : MonoBehaviour {
	float lastXposition;
	float lastYposition;
	float x;
	float y;
	bool startRecording;
	bool resetHeight;
	Rect touchArea;


	public float xSpeed = 175.0f;
	public float ySpeed = 75.0f;
	public int minCameraHeight;
	public int maxCameraHeight = 9;
	public int xMinLimit = 110;
	public int xMaxLimit = 190;
	
	Transform car;
	
	/// <summary>
	/// Builds a touch rectangle centered on the screen; on a 1000x500 screen it is 600x300 with its
	/// corner at (200, 100).
	/// </summary>
	IEnumerator InitCamera() {
		x = 180;
		yield return 0; // required wait for correct height
		y = SmoothFollowStatic.targetHeight;
		
		float touchAreaWidth = (int)(Screen.width * 0.6f);
		float touchAreaHeight = (int)(Screen.height * 0.6f);
		float touchAreaBorderSides = (Screen.width - touchAreaWidth) / 2f;
		float touchAreaBorderTopBottom = (Screen.height -touchAreaHeight) / 2f;
		
		touchArea = new Rect(touchAreaBorderSides, touchAreaBorderTopBottom, touchAreaWidth, touchAreaHeight);
	}
	
	/// <summary>
	/// Replaces the stored height, so the next touch drag continues from this value.
	/// </summary>
	public void GetCameraHeight(float height) {
		y = height;
	}
	
	void Start () {
		StartCoroutine(InitCamera());
		x = 180;
	}
	
	void Update () {

		foreach(Touch touch in Input.touches){
			if (touchArea.Contains(touch.position)) {
				x += touch.deltaPosition.x * 0.6f;
				y -= touch.deltaPosition.y * 0.16f;
				y = Mathf.Clamp(y, minCameraHeight, maxCameraHeight);
				x = ClampAngle(x, xMinLimit, xMaxLimit);
				SmoothFollowStatic.targetHeight = Mathf.Lerp(SmoothFollowStatic.targetHeight, y, Time.time);
			}
		}

		Quaternion rotation = Quaternion.Euler(0, x, 0);
		
		// Moving 8 * deltaTime of the way each frame eases the object toward the target yaw
		// instead of snapping to it.
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 8*Time.deltaTime);
	}
	
	float ClampAngle (float angle, float min, float max) {
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
