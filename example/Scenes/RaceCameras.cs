// The Master Level scene's cameras and small pieces: the main camera that follows the truck
// (SmoothFollowImproved, its lead and distance growing with speed, turned and raised by drags in
// the touch area between two markers; the pause panel's DisableTouchCamera suspends that) and
// takes screenshots (HiResScreenShot); the UI camera the markers are seen through; the tuning
// panel's view of the truck, a camera that follows a pivot the drags turn (SmoothFollow,
// Camera_Rotate) fitted to the box between two markers (UIViewport); the debug log (DebugMain)
// and the value display (Value_Tester).
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class RaceCameras
	{
		public static void Build(GameObject uiRoot, GameObject holder, GameObject paused)
		{
			Camera ui = Camera("UI Camera");
			ui.orthographic = true;
			ui.orthographicSize = 1f;
			ui.transform.position = new Vector3(0f, 0f, -10f);

			Camera main = Camera("Main Camera", null, "MainCamera");
			main.transform.position = new Vector3(0f, 6f, -10f);
			SmoothFollowImproved follow = main.gameObject.Add<SmoothFollowImproved>();
			// Turned so that, at rest, the camera sits straight behind the truck.
			follow.target = Obj("Camera Target", holder).transform;
			follow.target.localRotation = Quaternion.Euler(0f, -110f, 0f);
			follow.vehicleHolder = holder.GetComponent<Rigidbody>();
			follow.guiCamera = ui;
			// The touch area is the screen's upper part, clear of the pedals along the bottom.
			follow.topLeftCorner = Obj("Touch Area Top Left", uiRoot).At(-1.2f, 0.6f, 0f).transform;
			follow.bottomRightCorner = Obj("Touch Area Bottom Right", uiRoot).At(1.2f, -0.2f, 0f).transform;
			main.gameObject.Add<HiResScreenShot>();
			paused.Add<DisableTouchCamera>().camera = follow;

			GameObject tuning = uiRoot.transform.Find("Tuning").gameObject;
			GameObject pivot = Obj("Truck View", tuning).At(0f, 1f, 0f);
			pivot.Add<Camera_Rotate>();
			Camera view = Camera("Truck View Camera", tuning);
			view.gameObject.Add<SmoothFollow>().target = pivot.transform;
			UIViewport viewport = view.gameObject.Add<UIViewport>();
			viewport.sourceCamera = ui;
			viewport.topLeft = Obj("View Top Left", tuning).At(-8f / 9f, 0.5f, 0f).transform;
			viewport.bottomRight = Obj("View Bottom Right", tuning).At(0f, -0.5f, 0f).transform;

			Obj("Debug").Add<DebugMain>();
			GameObject tester = Obj("Value Tester");
			tester.Add<GUIText>();
			tester.Add<Value_Tester>();
		}
	}
}
