/*
 * Each frame stretches the first child link along its local Y to reach axlePoint, and turns this
 * transform toward that point with a 90° yaw whose sign depends on isRight.
 */
using UnityEngine;

public class IFS : MonoBehaviour
{
	public Transform axlePoint;
	public bool isRight = true;

	private Transform link;
	public PlayerCar1 carController;
	private float drivelineRotation;

	private float startLength;
	
	private Transform thisParent;

	void Start ()
	{
		link = transform.GetChild(0);
		startLength = link.GetComponent<MeshFilter>().mesh.bounds.size.y;
		
		thisParent = transform.parent;
	}
	
	void Update ()
	{
		var dist = Vector3.Distance (axlePoint.position, transform.position);
		// startLength is the mesh's Y size at Start; e.g. size 0.5 and distance 0.75 give a Y
		// scale of 1.5.
		var ratio = dist / startLength;
		link.localScale = new Vector3(link.localScale.x, ratio, link.localScale.z);
		
		if(isRight)
		{
			// The direction is converted into parent space because localRotation is assigned.
			transform.localRotation = Quaternion.LookRotation(thisParent.InverseTransformDirection(axlePoint.position - transform.position)) * Quaternion.Euler(0f, 90f, 0f);
		}
		else
		{
			transform.localRotation = Quaternion.LookRotation(thisParent.InverseTransformDirection(axlePoint.position - transform.position)) * Quaternion.Euler(0f, -90f, 0f);
		}
	}
}
