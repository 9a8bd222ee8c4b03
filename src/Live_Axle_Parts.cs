/*
 * Keeps four suspension links and a driveline joined between chassis and axle anchor points. Start
 * moves each part to its chassis point, and SetupLinks repeats that placement one second later
 * when other code runs it as a coroutine. Each frame LateUpdate then only rotates and scales the
 * parts toward the matching axle point. Because LateUpdate runs after every Update of the frame,
 * the links use the anchor positions from after that frame's movement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Live_Axle_Parts : MonoBehaviour
{
	public Transform rightTopAxlePoint;
	public Transform rightTopChassisPoint;
	public Transform rightLinkTop;
	
	public Transform rightBottomAxlePoint;
	public Transform rightBottomChassisPoint;
	public Transform rightLinkBottom;
	
	public Transform leftTopAxlePoint;
	public Transform leftTopChassisPoint;
	public Transform leftLinkTop;
	
	public Transform leftBottomAxlePoint;
	public Transform leftBottomChassisPoint;
	public Transform leftLinkBottom;
	
	public Transform driveline;
	public Transform drivelinePointChassis;
	public Transform drivelinePointAxle;
	
	public float linkScale = 2f;
	
	private Vector3 rightTopLinkRot;
	private Vector3 rightBottomLinkRot;
	private Vector3 leftTopLinkRot;
	private Vector3 leftBottomLinkRot;

	private Vector3 drivelineRot;
	
	public float defaultlinkLength = 0.4f;

	// Use this for initialization
	void Start () {
		rightLinkTop.position = rightTopChassisPoint.position;
		rightTopLinkRot = rightLinkTop.rotation.eulerAngles;
		
		rightLinkBottom.position = rightBottomChassisPoint.position;
		rightBottomLinkRot = rightLinkBottom.rotation.eulerAngles;
		
		leftLinkTop.position = leftTopChassisPoint.position;
		leftTopLinkRot = leftLinkTop.rotation.eulerAngles;
		
		leftLinkBottom.position = leftBottomChassisPoint.position;
		leftBottomLinkRot = leftLinkBottom.rotation.eulerAngles;

		driveline.position = drivelinePointChassis.position;
		drivelineRot = driveline.rotation.eulerAngles;
	}
	
	/// <summary>
	/// Repeats the Start placement after a 1 s wait. It must be started with StartCoroutine to have
	/// any effect; calling it directly only creates the iterator.
	/// </summary>
	public IEnumerator SetupLinks()
	{
		yield return new WaitForSeconds(1f);
		rightLinkTop.position = rightTopChassisPoint.position;
		rightTopLinkRot = rightLinkTop.rotation.eulerAngles;
		
		rightLinkBottom.position = rightBottomChassisPoint.position;
		rightBottomLinkRot = rightLinkBottom.rotation.eulerAngles;
		
		leftLinkTop.position = leftTopChassisPoint.position;
		leftTopLinkRot = leftLinkTop.rotation.eulerAngles;
		
		leftLinkBottom.position = leftBottomChassisPoint.position;
		leftBottomLinkRot = leftLinkBottom.rotation.eulerAngles;
		
		driveline.position = drivelinePointChassis.position;
		drivelineRot = driveline.rotation.eulerAngles;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// FromToRotation points the link's local Y from the axle point toward the chassis point.
		// The Y scale is the distance times 100, e.g. 0.35 units gives 35. All four links follow
		// this same pattern.
		rightLinkTop.rotation = Quaternion.FromToRotation(Vector3.up, rightTopChassisPoint.position - rightTopAxlePoint.position);
		rightLinkTop.localScale = new Vector3(rightLinkTop.localScale.x, Vector3.Distance(rightTopChassisPoint.position, rightTopAxlePoint.position) * 100, rightLinkTop.localScale.z);
		
		rightLinkBottom.rotation = Quaternion.FromToRotation(Vector3.up, rightBottomChassisPoint.position - rightBottomAxlePoint.position);
		rightLinkBottom.localScale = new Vector3(rightLinkBottom.localScale.x, Vector3.Distance(rightBottomChassisPoint.position, rightBottomAxlePoint.position) * 100, rightLinkBottom.localScale.z);
		
		leftLinkTop.rotation = Quaternion.FromToRotation(Vector3.up, leftTopChassisPoint.position - leftTopAxlePoint.position);
		leftLinkTop.localScale = new Vector3(leftLinkTop.localScale.x, Vector3.Distance(leftTopChassisPoint.position, leftTopAxlePoint.position) * 100, leftLinkTop.localScale.z);
		
		leftLinkBottom.rotation = Quaternion.FromToRotation(Vector3.up, leftBottomChassisPoint.position - leftBottomAxlePoint.position);
		leftLinkBottom.localScale = new Vector3(leftLinkBottom.localScale.x, Vector3.Distance(leftBottomChassisPoint.position, leftBottomAxlePoint.position) * 100, leftLinkBottom.localScale.z);

		// Euler(90, 0, 0) is applied first, in local space, and turns local Z onto -Y. After the
		// FromToRotation, the driveline's Z therefore runs from the chassis point toward the axle
		// point. That is why its Z scale, not its Y scale, takes the distance times 100.
		driveline.rotation = Quaternion.FromToRotation(Vector3.up, drivelinePointChassis.position - drivelinePointAxle.position) * Quaternion.Euler(90, 0, 0);
		driveline.localScale = new Vector3(driveline.localScale.x, driveline.localScale.y, Vector3.Distance(drivelinePointChassis.position, drivelinePointAxle.position) * 100);
	}
}
