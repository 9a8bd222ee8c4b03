/*
 * Spins the object it sits on about its vertical axis from horizontal touch or mouse drags inside
 * the central 60 percent of the screen. Enabling it seeds the yaw from the current rotation and
 * starts a coroutine that builds that rectangle a frame later. Update adds drag deltas to x and
 * eases toward it more slowly than the in-race camera.
 */
using UnityEngine;
using System.Collections;

public class Camera_Rotate_GUI : MonoBehaviour {
	float lastXposition;
	float x;
	Rect touchArea;
	
	public int xMinLimit = 15;
	public int xMaxLimit = 345;
	
	IEnumerator InitCamera() {
		x = 180;
		yield return 0; // required wait for correct height
		// has to be wrapped to delay the screen size call
		float touchAreaWidth = (int)(Screen.width * 0.6f);
		float touchAreaHeight = (int)(Screen.height * 0.6f);
		float touchAreaBorderSides = (Screen.width - touchAreaWidth) / 2f;
		float touchAreaBorderTopBottom = (Screen.height -touchAreaHeight) / 2f;
		
		touchArea = new Rect(touchAreaBorderSides, touchAreaBorderTopBottom, touchAreaWidth, touchAreaHeight);
	}
	
	void OnEnable () {
		StartCoroutine(InitCamera());
		x = transform.rotation.eulerAngles.y;
	}
	
	void Update () {
		
		foreach(Touch touch in Input.touches){
			if (touchArea.Contains(touch.position)) {
				x += touch.deltaPosition.x * 0.6f;
			}
		}
		
		// The press frame only records the start position, so the first drag frame measures from
		// there and not from a stale position.
		if (Input.GetMouseButtonDown(0)) {
			lastXposition = Input.mousePosition.x;
		}
		else if (Input.GetMouseButton(0) && touchArea.Contains(Input.mousePosition)) {
			x += (Input.mousePosition.x - lastXposition)*0.25f;
			lastXposition = Input.mousePosition.x;
		}
		
		Quaternion rotation = Quaternion.Euler(0, x, 0);
		
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 3 * Time.deltaTime);
	}
}
