/*
 * A chase camera that the player can adjust by touch. Drags inside a screen rectangle change the
 * yaw offset x and the height y, and the height is shared through SmoothFollowStatic.targetHeight.
 * Each LateUpdate it first moves the target ahead along z according to the vehicle's speed. It
 * then places the camera behind the target at a distance that grows with speed, eases yaw and
 * height, and looks at the target.
 */
using UnityEngine;

public class SmoothFollowImproved : MonoBehaviour 
{
	public Transform target;
	public Rigidbody vehicleHolder;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float xSpeed = 175.0f;
	public float ySpeed = 75.0f;
	private float dynamicDistance;
	public int maxCameraHeight = 9;
	public int minCameraHeight;
	public int xMinLimit = -45;
	public int xMaxLimit = 45;
	public Transform topLeftCorner;
	public Transform bottomRightCorner;
	private float lastXposition;
	private float lastYposition;
	private bool touchIsEnabled = true;
	public Camera guiCamera;
	private float x = 0.0f;
	private float y = 0.0f;
	private Rect touchArea;
	public float testrotation;
	private float screenSizeModifier;
	public float distanceMult = 0.22f;
	public bool isEnabled = true;

	void Start()
	{
		SmoothFollowStatic.targetHeight = height;
		x = 0;
		y = SmoothFollowStatic.targetHeight;
		// The rectangle is built from the screen positions of two corner objects as seen by the
		// GUI camera, with y measured down from the top of the screen; LateUpdate turns each touch
		// the same way before testing it.
		var x1 = guiCamera.WorldToScreenPoint(topLeftCorner.position).x;
		var y1 = Screen.height - guiCamera.WorldToScreenPoint(topLeftCorner.position).y;
		var x2 = guiCamera.WorldToScreenPoint(bottomRightCorner.position).x;
		var y2 = Screen.height - guiCamera.WorldToScreenPoint(bottomRightCorner.position).y;
		touchArea = new Rect(x1, y1, x2-x1, y2-y1);
		
		// Scales drags to a 1280-pixel-wide reference; for example, a 640-wide screen gives 2, so
		// the same fraction of the screen turns the camera by the same amount.
		screenSizeModifier = 1280f/Screen.width;
	}

	void LateUpdate()
	{
		if(isEnabled)
		{
			for(int i = 0; i < Input.touchCount; i++)
			{
				var touch = Input.GetTouch(i);
				if(touchArea.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)) && touchIsEnabled)
				{
					// x is an extra yaw in degrees, clamped to xMinLimit..xMaxLimit; y is the
					// wanted height, clamped to minCameraHeight..maxCameraHeight.
					x += touch.deltaPosition.x * 0.6f * screenSizeModifier;
					y -= touch.deltaPosition.y * 0.16f * screenSizeModifier;
					y = Mathf.Clamp(y, minCameraHeight, maxCameraHeight);
					
					x = ClampAngle(x, xMinLimit, xMaxLimit);
	        		// Mathf.Lerp clamps t to 1, and Time.time passes 1 after the first second, so
	        		// from then on this simply sets the shared height to y.
	        		SmoothFollowStatic.targetHeight = Mathf.Lerp(SmoothFollowStatic.targetHeight, y, Time.time);
				}
			}
		}
		// Moves the target itself towards the vehicle's z plus a forward lead of velocity.z *
		// distanceMult, clamped to 0..5; for example velocity 10 gives 2.2 units. Backward speed
		// adds no lead.
		target.position = new Vector3( target.position.x, target.position.y, Mathf.Lerp(target.position.z, Mathf.Clamp(vehicleHolder.velocity.z * distanceMult ,0, 5) + vehicleHolder.transform.position.z, Time.deltaTime));
		// Yaw is the target's heading plus 110 plus clamp(velocity.z * 1.5 + x, -65, 25); for
		// example velocity 10 with x 0 gives +15, and velocity 20 is capped at +25.
		float wantedRotationAngle =  (target.eulerAngles.y +110) + Mathf.Clamp(vehicleHolder.velocity.z * 1.5f + x, -65, 25);
		float wantedHeight = target.position.y + SmoothFollowStatic.targetHeight;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		transform.position = target.position;
		// The extra distance eases towards |velocity.z| / 4, capped at 36; for example a speed of
		// 40 pulls the camera back 10 more units.
		dynamicDistance = Mathf.Lerp(dynamicDistance, Mathf.Clamp(Mathf.Abs(vehicleHolder.velocity.z / 4), 0, 36), Time.deltaTime);
		
		transform.position -= currentRotation * Vector3.forward * (distance + dynamicDistance);

		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

		transform.LookAt (target);
	}
	
	/// <summary>
	/// Wraps the angle by 360 at most once when it is outside -360..360, then clamps it to
	/// min..max.
	/// </summary>
	float ClampAngle (float angle, float min, float max) 
	{
	    if (angle < -360F)
	        angle += 360F;
	    if (angle > 360F)
	        angle -= 360F;
	    return Mathf.Clamp (angle, min, max);
	}
}
