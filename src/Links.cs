/*
 * Each frame stretches the first child link along Z to span to axlePoint and aims this transform
 * at that point. A driveline also rolls about its own Z in proportion to the car's average wheel
 * velocity.
 */
using UnityEngine;

public class Links : MonoBehaviour
{
	public Transform axlePoint;
	
	private Transform link;
	public PlayerCar1 carController;
	public bool isDriveline = true;
	public bool isClockwise = true;
	private float drivelineRotation;

	private float startLength;
	private Transform linkTransform;
	
	void Start ()
	{
		link = transform.GetChild(0);
		startLength = link.GetComponent<MeshFilter>().mesh.bounds.size.z;
		
		linkTransform = transform;
	}
	
	void Update ()
	{
		var dist = Vector3.Distance (axlePoint.position, linkTransform.position);
		var ratio = dist / startLength;
		link.localScale = new Vector3(link.localScale.x, link.localScale.y, ratio);
		
		linkTransform.rotation = Quaternion.FromToRotation(Vector3.forward, axlePoint.position - linkTransform.position);
		
		
		if(isDriveline)
		{
			if(carController.WheelVelocityAvg > 0.35f && Time.timeScale == 1)
			{
				int rotationValue;
				if(isClockwise)
				{
					rotationValue = -1;
				}
				else
				{
					rotationValue = 1;
				}
				
				// FromToRotation above resets the rotation every frame, so Rotate applies the
				// accumulated angle as the total roll. Clockwise at velocity 2 from 1 gives -1,
				// which wraps to 360.
				drivelineRotation += rotationValue * carController.WheelVelocityAvg;
				
				if(drivelineRotation > 360)
				{
					drivelineRotation = 0;
				}
				else if(drivelineRotation < 0)
				{
					drivelineRotation = 360;
				}
				
				linkTransform.Rotate(new Vector3(0, 0, drivelineRotation));
			}
		}
	}
}
