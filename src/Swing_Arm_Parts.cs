/*
 * Tilts this arm about local z by the height gap between it and the suspension, using the atan of
 * that gap over a unit run converted to degrees. It also moves shockBottom's local y to the
 * suspension's.
 */
using UnityEngine;

public class Swing_Arm_Parts : MonoBehaviour
{
	public Transform suspension;

	public Transform tire;

	public Transform shockBottom;

	public Transform vehicleMain;

	private void Start()
	{
	}

	private void Update()
	{
		float heightGap = base.transform.localPosition.y - this.suspension.localPosition.y;
		float angle = Mathf.Rad2Deg * Mathf.Atan2(heightGap, 1f);
		base.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -angle));
		this.shockBottom.localPosition = new Vector3(this.shockBottom.localPosition.x, this.suspension.localPosition.y, this.shockBottom.localPosition.z);
	}
}
