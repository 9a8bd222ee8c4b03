/*
 * Spins the object about its local z axis at a speed chosen once at start, between slowestSpeed
 * and fastestSpeed degrees per second.
 */
using UnityEngine;

public class Windmill : MonoBehaviour 
{
	private float rotate;
	public float slowestSpeed = 40;
	public float fastestSpeed = 100;
	
	void Start()
	{
		rotate = Random.Range(slowestSpeed, fastestSpeed);	
	}
	
	void Update()
	{
		transform.Rotate(0, 0, rotate * Time.deltaTime);
	}
}
