/*
 * Stretches and aims a suspension link every frame so that it spans from this transform to
 * axlePoint. Start reads the child link's mesh height as its unscaled length. Update scales the
 * link on y by the current distance divided by that length. It then turns this transform, in its
 * parent's space, to face axlePoint, and applies the rotation offset after that.
 */
using UnityEngine;

public class SwingArm : MonoBehaviour
{
	public Transform axlePoint;

	public bool isRight = true;

	private Transform link;

	public PlayerCar1 carController;

	private float drivelineRotation;

	private float startLength;

	public Vector3 rotation;

	private Transform thisParent;

	private void Start()
	{
		this.link = base.transform.GetChild(0);
		this.startLength = this.link.GetComponent<MeshFilter>().mesh.bounds.size.y;
		this.thisParent = base.transform.parent;
	}

	private void Update()
	{
		float distance = Vector3.Distance(this.axlePoint.position, base.transform.position);
		// Example: a mesh height of 2 and a distance of 3 give a y scale of 1.5.
		float lengthScale = distance / this.startLength;
		this.link.localScale = new Vector3(this.link.localScale.x, lengthScale, this.link.localScale.z);
		if (this.isRight)
		{
			base.transform.localRotation = Quaternion.LookRotation(this.thisParent.InverseTransformDirection(this.axlePoint.position - base.transform.position)) * Quaternion.Euler(this.rotation);
		}
		else
		{
			base.transform.localRotation = Quaternion.LookRotation(this.thisParent.InverseTransformDirection(this.axlePoint.position - base.transform.position)) * Quaternion.Euler(this.rotation);
		}
	}
}
