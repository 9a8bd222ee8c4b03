/*
 * Suspends the follow camera while this object is enabled.
 */
using UnityEngine;

public class DisableTouchCamera : MonoBehaviour
{
	public SmoothFollowImproved camera;

	void OnEnable()
	{
		camera.isEnabled = false;
	}

	void OnDisable()
	{
		camera.isEnabled = true;
	}
}
