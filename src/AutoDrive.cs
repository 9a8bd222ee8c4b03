/*
 * Drives the car with no player input by firing a throttle event every frame: a fixed 0.35 when
 * nearly stopped, otherwise the adjustable throttle.
 */
using UnityEngine;

public class AutoDrive : MonoBehaviour
{
	private PlayerCar1 car;
	public float throttle = 0.7f;

	// Use this for initialization
	void Start ()
	{
		GameManager.IsPaused = false;
		EventManager.FireStarted ();

		car = gameObject.GetComponent<PlayerCar1> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Mathf.Abs (rigidbody.velocity.magnitude) < 0.5f) {
			EventManager.FireThrottle (0.35f);
		} else {
			EventManager.FireThrottle (throttle);
		}
	}
}
