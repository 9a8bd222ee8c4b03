/*
 * Lets the player click an object tagged "winch point" to attach a line from it to this transform.
 * The line is drawn around terrain, and the chassis rigidbody is pulled toward the nearest point
 * on it. LateUpdate sets anchor on a click. The next FixedUpdate traces the line with
 * GetObstructions and FindNextPoint, which bend it around lineLayers hits and add vertices to both
 * the LineRenderer and lineVertices. Each later FixedUpdate reels in, pays out or holds, driven by
 * the input axes or reel events. CancelWinch clears everything on reverse input, on reset or
 * braking events, or when the anchor is no longer far enough ahead in z.
 */
using System.Collections.Generic;
using UnityEngine;

public class Winch : MonoBehaviour
{
	public Transform chassis;

	private ConfigurableJoint joint;

	/// <summary>
	/// Set when the line goes taut while the chassis is falling. While it is true, each physics
	/// step removes half the chassis velocity, until reeling or a throttle event above 0.22 clears
	/// it.
	/// </summary>
	private bool shouldStopFalling;

	/// <summary>
	/// Line length that the hold compares against. Reeling in sets it to the current distance, and
	/// reeling out adds lowerSpeed / 80 per call, which is 0.05 at the default of 4.
	/// </summary>
	private float lastDistance;

	private float lastSpeed;

	private bool wasActive;

	private Vector3 forcePoint;

	private Vector3 forceDirection;

	/// <summary>
	/// Becomes true once a trace from the current point reaches an object tagged "car". Until then,
	/// FixedUpdate retraces from the anchor on every step.
	/// </summary>
	private bool hitWinch;

	public Transform anchor;

	public LayerMask lineLayers;

	public LayerMask clickLayers;

	public LineRenderer lineRenderer;

	/// <summary>
	/// Recursion depth passed to GetObstructions; tracing stops once it passes 7.
	/// </summary>
	public int call;

	private Vector3 currentNearestPoint;

	private float lastAngleBetween;

	private float currentAngleBetween;

	/// <summary>
	/// Bounds for the angle search in FindNextPoint. A blocked direction becomes the low bound and
	/// a clear one becomes the high bound.
	/// </summary>
	private Vector3 hiDirection;

	private Vector3 loDirection;

	private Vector3 currentDirection;

	public int winchForce = 2000;

	public int liftSpeed = 4;

	public int lowerSpeed = 4;

	private RaycastHit lastBlockedHit;

	public GUIStyle winchIn;

	public GUIStyle winchOut;

	/// <summary>
	/// Vertex count the LineRenderer receives next. It starts at 2, for the anchor and the winch,
	/// and each bend point found raises it by one.
	/// </summary>
	private int lineVertCount = 2;

	private List<Vector3> lineVertices = new List<Vector3>();

	private int nextPointCount;

	/// <summary>
	/// Set by Reel from events and cleared when FixedUpdate acts on it, so one event gives one
	/// physics step of reeling.
	/// </summary>
	private bool shouldReelIn;

	private bool shouldReelOut;

	/// <summary>
	/// Drops the anchor, hides the line and releases the winch brake. lineVertCount is reset only
	/// at the next attach in LateUpdate.
	/// </summary>
	private void CancelWinch()
	{
		EventManager.FireWinch(false);
		this.anchor = null;
		this.hitWinch = false;
		this.lineRenderer.renderer.enabled = false;
		this.lineVertices.Clear();
		PlayerCar1.winchBrake = false;
	}

	/// <summary>
	/// Bisects the angle between a blocked direction and a clear one, searching from
	/// currentNearestPoint. A hit turns currentDirection by half the gap toward the clear bound,
	/// and a miss turns it by half toward the blocked bound. The method recurses until two
	/// successive gaps differ by less than one degree. Example: a 90 degree gap goes to 45, then
	/// 22.5, and so on down to about 0.7, where the change falls under one degree and the search
	/// stops. The bend goes at lastBlockedHit, the last point that a blocked ray struck.
	/// </summary>
	private void FindNextPoint()
	{
		this.nextPointCount++;
		this.lastAngleBetween = this.currentAngleBetween;
		float traceLift = 0.4f;
		RaycastHit hit;
		if (Physics.Raycast(this.currentNearestPoint, this.currentDirection, out hit, 15f, this.lineLayers.value))
		{
			this.lastBlockedHit = hit;
			this.loDirection = this.currentDirection;
			this.currentAngleBetween = Vector3.Angle(this.currentDirection, this.hiDirection);
			float halfAngle = this.currentAngleBetween / 2f;
			this.currentDirection = Quaternion.Euler(halfAngle, 0f, 0f) * this.currentDirection;
			if (Mathf.Abs(this.lastAngleBetween - this.currentAngleBetween) >= 1f)
			{
				Debug.DrawRay(this.currentNearestPoint, this.currentDirection, Color.yellow, 3f);
				this.FindNextPoint();
				return;
			}
			Vector3 point = this.lastBlockedHit.point;
			this.currentAngleBetween = 0f;
			this.lastAngleBetween = 0f;
			this.lineRenderer.SetVertexCount(this.lineVertCount);
			// The drawn vertex sits 0.05 above the hit, but the next trace starts 0.4 above it,
			// farther off the surface it just struck.
			this.lineRenderer.SetPosition(this.lineVertCount - 1, point + new Vector3(0f, 0.05f, 0f));
			this.lineVertices.Add(point + new Vector3(0f, traceLift, 0f));
			this.lineVertCount++;
			this.currentNearestPoint = point + new Vector3(0f, traceLift, 0f);
		}
		else
		{
			this.hiDirection = this.currentDirection;
			this.currentAngleBetween = Vector3.Angle(this.currentDirection, this.loDirection);
			float halfAngle = this.currentAngleBetween / 2f;
			this.currentDirection = Quaternion.Euler(-halfAngle, 0f, 0f) * this.currentDirection;
			if (Mathf.Abs(this.lastAngleBetween - this.currentAngleBetween) >= 1f)
			{
				Debug.DrawRay(this.currentNearestPoint, this.currentDirection, Color.red, 3f);
				this.FindNextPoint();
				return;
			}
			Vector3 point = this.lastBlockedHit.point;
			this.currentAngleBetween = 0f;
			this.lastAngleBetween = 0f;
			this.lineRenderer.SetVertexCount(this.lineVertCount);
			this.lineRenderer.SetPosition(this.lineVertCount - 1, point + new Vector3(0f, 0.05f, 0f));
			this.lineVertices.Add(point + new Vector3(0f, traceLift, 0f));
			this.lineVertCount++;
			this.currentNearestPoint = point + new Vector3(0f, traceLift, 0f);
		}
	}

	private void FixedUpdate()
	{
		if (this.anchor)
		{
			// Cancels on any negative Vertical input, or once the anchor is less than 0.5 ahead of
			// this transform in world z.
			if (Input.GetAxis("Vertical") < 0f || this.anchor.position.z - base.transform.position.z < 0.5)
			{
				this.CancelWinch();
				return;
			}
			// The lineVertCount > 2 test keeps the index lineVertCount - 3 at zero or above. Close
			// to the current bend point and above it, a ray toward that earlier vertex decides
			// whether to drop the last rendered vertex. On a hit, the pull point moves to where
			// the ray struck.
			if (this.lineVertCount > 2 && Vector3.Distance(this.currentNearestPoint, base.transform.position) < 1f)
			{
				RaycastHit raycastHit = new RaycastHit();
				if (this.currentNearestPoint.y < base.transform.position.y && Physics.Raycast(base.transform.position, Vector3Extensions.DirectionTo(base.transform.position, this.lineVertices[this.lineVertCount - 3]), out raycastHit, Vector3.Distance(base.transform.position, this.lineVertices[this.lineVertCount - 3]), this.lineLayers.value))
				{
					this.lineVertCount--;
					this.lineRenderer.SetVertexCount(this.lineVertCount);
					this.currentNearestPoint = raycastHit.point;
				}
			}
			// Until the car is reached, the whole trace is redone from the anchor each step,
			// starting at depth 1 with the line back to the anchor alone.
			if (!this.hitWinch)
			{
				this.lineVertCount = 2;
				this.lineVertices.Clear();
				this.lineVertices.Add(this.anchor.position);
				this.currentNearestPoint = this.anchor.position;
				this.call = 1;
				this.GetObstructions(this.call);
				this.nextPointCount = 0;
			}
			if (this.hitWinch)
			{
				this.lineRenderer.SetPosition(this.lineVertCount - 1, base.transform.position);
				this.lineVertices[this.lineVertCount - 1] = base.transform.position;
			}
			// The force aims at the nearest line point, not at the anchor, so the pull follows the
			// bent line.
			this.forcePoint = this.currentNearestPoint;
			this.forceDirection = (this.forcePoint - base.transform.position).normalized;
			// Paying out wins when both directions are requested. Reeling in is allowed only while
			// chassis speed times 2.237 is below liftSpeed; with liftSpeed 4, that means a speed
			// under about 1.79.
			if (Input.GetAxis("Horizontal") < 0f || this.shouldReelOut)
			{
				this.ReelOut();
				this.shouldStopFalling = false;
			}
			else if ((Input.GetAxis("Horizontal") > 0f || this.shouldReelIn) && this.chassis.rigidbody.velocity.magnitude * 2.237 < this.liftSpeed)
			{
				this.ReelIn();
				this.shouldStopFalling = false;
			}
			else if (this.lastDistance < Vector3.Distance(this.forcePoint, base.transform.position) && this.chassis.rigidbody.velocity.y < 0f)
			{
				this.shouldStopFalling = true;
				this.chassis.rigidbody.AddForce(-this.chassis.rigidbody.GetRelativePointVelocity(base.transform.localPosition), ForceMode.VelocityChange);
				this.lastDistance = Vector3.Distance(this.forcePoint, base.transform.position);
				PlayerCar1.winchBrake = true;
			}
			else
			{
				PlayerCar1.winchBrake = false;
			}
			// Once set, the hold removes half the chassis velocity at this point on every physics
			// step.
			if (this.shouldStopFalling)
			{
				this.chassis.rigidbody.AddForceAtPosition(-this.chassis.rigidbody.velocity * 0.5f, base.transform.position, ForceMode.VelocityChange);
			}
		}
	}

	/// <summary>
	/// Casts up to 15 from currentNearestPoint toward this transform. A hit on anything not tagged
	/// "car" sets the bounds to straight up and the blocked direction, starts halfway between them,
	/// lets FindNextPoint add a bend point, and recurses from that point. A hit on "car" closes the
	/// line at this transform and sets hitWinch. A miss ends the trace with hitWinch still false.
	/// </summary>
	private void GetObstructions(int call)
	{
		if (call > 7)
		{
			return;
		}
		RaycastHit raycastHit = new RaycastHit();
		if (Physics.Raycast(this.currentNearestPoint, Vector3Extensions.DirectionTo(this.currentNearestPoint, base.transform.position), out raycastHit, 15f, this.lineLayers.value))
		{
			if (raycastHit.transform.tag != "car")
			{
				Debug.Log(raycastHit.transform.name);
				this.hiDirection = Vector3.up;
				Debug.DrawRay(this.currentNearestPoint, this.hiDirection, Color.cyan, 3f);
				this.loDirection = Vector3Extensions.DirectionTo(this.currentNearestPoint, base.transform.position);
				Debug.DrawRay(this.currentNearestPoint, this.loDirection, Color.green, 3f);
				this.currentAngleBetween = Vector3.Angle(this.hiDirection, this.loDirection);
				float halfAngle = this.currentAngleBetween / 2f;
				// The rotation is about world x, so each half-angle step tilts only within the y-z
				// plane.
				this.currentDirection = Quaternion.Euler(halfAngle, 0f, 0f) * this.loDirection;
				Debug.DrawRay(this.currentNearestPoint, this.currentDirection, Color.blue, 3f);
				this.lastBlockedHit = raycastHit;
				this.FindNextPoint();
				Debug.DrawRay(this.currentNearestPoint, this.currentDirection, Color.green, 3f);
				call++;
				this.GetObstructions(call);
				Debug.Log("Calls: " + call);
				Debug.Log("Current Point" + this.currentNearestPoint);
			}
			else
			{
				this.lineRenderer.SetVertexCount(this.lineVertCount);
				this.lineRenderer.SetPosition(this.lineVertCount - 1, base.transform.position);
				this.lineVertices.Insert(this.lineVertCount - 1, base.transform.position);
				this.hitWinch = true;
				return;
			}
		}
	}

	/// <summary>
	/// A left-button release with no anchor casts from the main camera up to 30 against
	/// clickLayers. Only a hit tagged "winch point" attaches: it fires the winch and add-points
	/// events and starts the line with the anchor as vertex 0.
	/// </summary>
	private void LateUpdate()
	{
		if (Input.GetMouseButtonUp(0) && !this.anchor)
		{
			RaycastHit raycastHit;
			if (!Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out raycastHit, 30f, this.clickLayers.value))
			{
				return;
			}
			if (raycastHit.transform.tag != "winch point")
			{
				return;
			}
			EventManager.FireWinch(true);
			this.anchor = raycastHit.transform;
			EventManager.FireAddPoints(5);
			this.lineVertCount = 2;
			this.lineRenderer.renderer.enabled = true;
			this.lineRenderer.SetVertexCount(this.lineVertCount);
			this.lineRenderer.SetPosition(0, this.anchor.position);
			this.lineVertices.Add(this.anchor.position);
		}
	}

	private void OnDisable()
	{
		EventManager.OnWinchReel -= this.Reel;
		EventManager.OnReset -= this.CancelWinch;
		EventManager.OnBraking -= this.CancelWinch;
		EventManager.OnThrottle -= this.Throttle;
	}

	private void OnEnable()
	{
		// Reset and braking events both cancel the winch. OnDisable removes the same four
		// handlers.
		EventManager.OnWinchReel += this.Reel;
		EventManager.OnReset += this.CancelWinch;
		EventManager.OnBraking += this.CancelWinch;
		EventManager.OnThrottle += this.Throttle;
	}

	/// <summary>
	/// Only sets a flag. The reel itself happens in the next FixedUpdate that has an anchor.
	/// </summary>
	private void Reel(bool reelIn)
	{
		if (reelIn)
		{
			this.shouldReelIn = true;
		}
		else
		{
			this.shouldReelOut = true;
		}
	}

	/// <summary>
	/// Adds a 0.5 velocity change toward the pull point at this transform's position. It then
	/// records the new distance as the length the hold will keep.
	/// </summary>
	private void ReelIn()
	{
		this.chassis.rigidbody.AddForceAtPosition(this.forceDirection * 0.5f, base.transform.position, ForceMode.VelocityChange);
		this.lastDistance = Vector3.Distance(this.forcePoint, base.transform.position);
		PlayerCar1.winchBrake = false;
		this.shouldReelIn = false;
	}

	/// <summary>
	/// Lengthens the allowed line by lowerSpeed / 80 without applying any force, so the hold allows
	/// that much more distance before catching the chassis.
	/// </summary>
	private void ReelOut()
	{
		this.lastDistance = this.lastDistance + this.lowerSpeed / 80f;
		this.shouldReelOut = false;
		PlayerCar1.winchBrake = false;
	}

	private void Start()
	{
		// Replaces any lineRenderer assigned in the Inspector with the one on this object.
		this.lineRenderer = base.GetComponent<LineRenderer>();
	}

	private void Throttle(float throttleValue)
	{
		// Throttle above 0.22 releases the hold that FixedUpdate set.
		if (throttleValue > 0.22f)
		{
			this.shouldStopFalling = false;
		}
	}
}
