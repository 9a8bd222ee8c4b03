/*
 * Places the camera each LateUpdate at a set distance from the target, scaled by
 * SmoothFollowStatic.distanceModifier, and eases its yaw and height towards wanted values. The
 * height comes from the shared SmoothFollowStatic.targetHeight, so other code can change it while
 * the camera runs. The camera always ends up looking at the target.
 */
using UnityEngine;
using System.Collections;

public class SmoothFollow : MonoBehaviour 
{
	public Transform target;

	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	private bool shouldSwitch = true;
	
	void Awake()
	{
	}
	
	IEnumerator SwitchSound()
	{
		yield return new WaitForSeconds(1f);	
	}

	void Start()
	{
		// Seeds the shared height with this component's inspector value.
		SmoothFollowStatic.targetHeight = height;
	}

	void LateUpdate()
	{
		if(!target)
			return;
		

		if(height != SmoothFollowStatic.targetHeight)
			height = SmoothFollowStatic.targetHeight;

		// The 120-degree offset places the camera to the side of the target's heading rather than
		// straight behind it.
		float wantedRotationAngle = target.eulerAngles.y + 120;
		float wantedHeight = target.position.y + height;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// The lerp factor is damping times deltaTime; with rotationDamping 3 at 60 fps, 5% of the
		// gap closes each frame.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		// Height is eased twice per frame, so the gap shrinks by (1-t)^2; with heightDamping 2 at
		// 60 fps that closes about 6.6% per frame.
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance * SmoothFollowStatic.distanceModifier;

		// The eased height replaces the y value that came from the orbit offset.
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

		transform.LookAt (target);
	}
}
