/*
 * Drives a car built from jointed rigidbodies: EventManager handlers store throttle, reverse,
 * damage and wheel-contact input, and Update turns them each frame into brake state, effects,
 * engine RPM, a gear and drive settings on the four wheels' ConfigurableJoints. Each wheel spins
 * through its joint's angularXDrive: maximumForce caps the torque and targetAngularVelocity sets
 * the speed. The reset coroutines make every body kinematic and detach the car's own joint. They
 * then move the car to the spawn point or to just above its last spot, and reattach it to the
 * object named "Vehicle Holder". Throttle input and wheel contacts are used up in each Update, so
 * the handlers must fire again before the next frame for the input to last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerCar1 : MonoBehaviour {
	/// <summary>
	/// Holds the distinct wheel ids reported through WheelsInContact since the last Update cleared
	/// the list, so Count is the number of wheels touching something.
	/// </summary>
	private List<int> wheelsInContact = new List<int>();
	/// <summary>
	/// Set in Update when the car faces backward, is upright and at least two wheels touch;
	/// IEResetVehicle reads it to choose between 5 and 10 points.
	/// </summary>
	private bool isTurnedAround;
	private bool isTurnAroundHidden;
	
	public List<GameObject> frontSusp;
	public List<GameObject> rearSusp;
	public GameObject FrontLeftWheel;
	public GameObject FrontRightWheel;
	public GameObject RearLeftWheel;
	public GameObject RearRightWheel;
	ConfigurableJoint FrontLeftLimit;
	ConfigurableJoint FrontRightLimit;
	ConfigurableJoint RearLeftLimit;
	ConfigurableJoint RearRightLimit;	

	public Transform CenterOfGravity;

	public float maxStiffnessFront = 1000, maxStiffnessRear = 1000, minStiffness = 200,// suspension force curve max/min (linear)
		maxDampening = 50, minDampening = 10;// suspension force dampening curve max/min (linear)

	public AnimationCurve throttleResponseCurve, TorqueCurve; // how hard I push on the GAS

	public float EngineTorque = 230f;

	public int addtorqueamount = 500;
	public float MaxSpeed = 230; 
	public float MaxEngineRPM = 3000f;
	public float MinEngineRPM = 1000f;
	/// <summary>
	/// All three arrays are indexed by CurrentGear, and ShiftGears only picks indexes of
	/// GearRatioForRPM, so the torque and speed arrays need at least as many entries as that one.
	/// </summary>
	public float[] GearRatioForTorque;
	public float[] GearRatioForSpeed;
	public float[] GearRatioForRPM;

	[HideInInspector] public float EngineRPM = 0.0f;
	[HideInInspector] public int CurrentGear = 0;
	[HideInInspector] public float CurrentAngularVelocity;
	[HideInInspector] public float TargetAngularVelocity;
	float torque;

	public float BrakeStrength = 0.5f;
	public float brakeTorqueRotation = 400f;
	public float brakeTorqueRotationMax = -25000f;

	Vector3[] suspensionPositions = new Vector3[4];
	Vector3[] lastSuspensionPositions = new Vector3[4];

	bool shiftTriggered = false;
	bool soundPlayed;

	public LayerMask chassisLayer;
	
	/// <summary>
	/// Drive target handed to the wheel joints: -200 times the curve value while the gas is
	/// pressed, 80 for a pending reverse, 0 when idling or braking.
	/// </summary>
	public float inputThrottle;
	/// <summary>
	/// Curve-mapped input from Throttle, where negative means brake and positive means gas; Update
	/// sets it back to 0 after use each frame.
	/// </summary>
	public float inputThrottle1;
	float maxTorque;
	Vector3 carPos;
	Quaternion carRot;

	bool isFinished;

	public static Vector3 spawnPosition;
	public static Vector3 startPosition;

	List<GameObject> wheels;

	public AudioSource suspensionSqueak;

	Rigidbody[] children;
	List<Quaternion> childrenRotation;
	List<Vector3> childrenLocation;

	bool shouldReverse;

	float torqueModifier;

	float previousThrottle;

	public static bool winchBrake = false;

	public GameObject smoke;
	ParticleSystem smokePart;
	Quaternion smokeStartRot;
	
	public GameObject fire;
	ParticleSystem firePart;
	Quaternion fireStartRot;

	[HideInInspector] public int damageTotal;

	float lastSuspensionDistance;
	float suspensionDistance;
	bool recoverIsFlashing;
	SwapSpriteOnClick recover;

	[HideInInspector] public float brake;

	public GameObject Brakes;
	bool appliedBrakeTorque;

	public ParticleSystem Exhaust;

	bool rpmBlip;

	public float rpmBlipLength;
	public float rpmBlipInterval = 0.1f;

	/// <summary>
	/// These structs are passed by value into ChangeMaximumForce, which edits its own copy, so
	/// these fields keep their default values.
	/// </summary>
	JointDrive frJD;
	JointDrive flJD;
	JointDrive rrJD;
	JointDrive rlJD;

	float frVelocity;
	float flVelocity;
	float rrVelocity;
	float rlVelocity;

	float wheelVelocityAvg;
	[HideInInspector] public bool blockThrottle = false;

	/// <summary>
	/// Every handler added here is removed in OnDisable; SendMessage passes MaxEngineRPM to any
	/// component on this object that has a SetMaxRPM method.
	/// </summary>
	void OnEnable(){
		EventManager.OnFinished+= Finished;
		EventManager.OnSetSpawn+= SetSpawn;
		EventManager.OnThrottle+= Throttle;
		EventManager.OnReverse+= Reverse;
		EventManager.OnReset+= Reset;
		EventManager.OnResetPressed+= ResetVehicle;
		EventManager.OnWheelsInContact+= WheelsInContact;
		EventManager.OnNextTrack+= OnNextTrack;
		EventManager.OnPreviousTrack+= OnPreviousTrack;
		EventManager.OnDamage+= OnDamage;
		SendMessage("SetMaxRPM", MaxEngineRPM, SendMessageOptions.DontRequireReceiver);

		if(GameManager.ProMode == OptionsOnOff.On && GameManager.inMenu == false) {
			this.rigidbody.angularDrag = 0;
		}

	}

	void OnDisable(){
		EventManager.OnFinished-= Finished;
		EventManager.OnSetSpawn-= SetSpawn;
		EventManager.OnThrottle-= Throttle;
		EventManager.OnReverse-= Reverse;
		EventManager.OnReset-= Reset;
		EventManager.OnResetPressed-= ResetVehicle;
		EventManager.OnWheelsInContact-= WheelsInContact;
		EventManager.OnNextTrack-= OnNextTrack;
		EventManager.OnPreviousTrack-= OnPreviousTrack;
		EventManager.OnDamage-= OnDamage;
	}

	void Start () {
		// The local position of CenterOfGravity is only in this body's space if CenterOfGravity is
		// a direct child.
		rigidbody.centerOfMass = CenterOfGravity.localPosition;

		// GetComponentsInChildren also returns this object's own Rigidbody, so the reset loops
		// freeze the chassis together with every wheel and part.
		children = gameObject.GetComponentsInChildren<Rigidbody>();

		FrontLeftLimit = FrontLeftWheel.GetComponent<ConfigurableJoint>();
		FrontRightLimit = FrontRightWheel.GetComponent<ConfigurableJoint>();
		
		RearLeftLimit = RearLeftWheel.GetComponent<ConfigurableJoint>();
		RearRightLimit = RearRightWheel.GetComponent<ConfigurableJoint>();
		
		// Unity measures maxAngularVelocity in radians per second, so MaxSpeed caps how fast each
		// wheel can spin.
		FrontLeftWheel.rigidbody.maxAngularVelocity = MaxSpeed;
		FrontRightWheel.rigidbody.maxAngularVelocity = MaxSpeed;
		RearLeftWheel.rigidbody.maxAngularVelocity = MaxSpeed;
		RearRightWheel.rigidbody.maxAngularVelocity = MaxSpeed;
		
		// Both fields are static, so every PlayerCar1 shares them; startPosition is the point that
		// OnNextTrack and OnPreviousTrack return to.
		spawnPosition = startPosition = transform.position;
		carRot = transform.localRotation;

		wheels = new List<GameObject>();

		wheels.Add(FrontRightWheel);
		wheels.Add(FrontLeftWheel);
		wheels.Add(RearRightWheel);
		wheels.Add(RearLeftWheel);

		suspensionSqueak.volume = 0.2f * GameManager.SFX;

		smokePart = smoke.GetComponent<ParticleSystem>();
		firePart = fire.GetComponent<ParticleSystem>();

		smokeStartRot = smoke.transform.localRotation;
		fireStartRot = fire.transform.localRotation;

		// If this object's joint has no connected body, the wheels are locked and cannot spin.
		if(GetComponent<ConfigurableJoint>().connectedBody == null) {
			LockWheels();
		}
	}

	void OnNextTrack(){
		SetSpawn(startPosition);
		isFinished = false;
	}

	void OnPreviousTrack () {
		SetSpawn(startPosition);
		isFinished = false;
	}
	
	void Update () {
		// Eases the camera distance toward speed divided by 15, clamped to 1..2, so 10 m/s gives 1
		// and 30 m/s or more gives 2.
		SmoothFollowStatic.distanceModifier = Mathf.Lerp(SmoothFollowStatic.distanceModifier, Mathf.Clamp(rigidbody.velocity.magnitude/15f, 1f, 2f), 0.75f*Time.deltaTime);
		bool isThrottleDown = false;
		carPos = transform.position;

		bool isFacingForward = Vector3Extensions.IsFacingForward(transform);
		bool isRightSideUp = Vector3Extensions.IsRightSideUp(gameObject);

		// With fewer than two wheels touching, a backward, upright car keeps its previous
		// isTurnedAround value.
		if(isFacingForward == false && isRightSideUp == true) {
			if(wheelsInContact.Count >= 2) {
				isTurnedAround = true;
			}
		} else {
			isTurnedAround = false;
		}

		if(!isFinished && !GameManager.IsPaused) {
			// Brake branch: for example an input of -0.5 with BrakeStrength 0.5 gives maxTorque 5,
			// and the zero speed target makes that limited drive force hold the wheels back.
			if(inputThrottle1 < 0) {
				isThrottleDown = false;
				maxTorque = -(inputThrottle1 * BrakeStrength * 20);
				inputThrottle = 0;

				brake = -inputThrottle1;
				Exhaust.emissionRate = 20f;

				// A brake pressed in the air adds one pitch torque, for example -1*30*400 =
				// -12000, which lies inside [-25000, 0]; appliedBrakeTorque stops it repeating
				// until the brake is released.
				if(appliedBrakeTorque == false) {
					if(wheelsInContact.Count == 0) {
						appliedBrakeTorque = true;
						float flippingTorque = Mathf.Clamp(-brake * wheelVelocityAvg * brakeTorqueRotation, brakeTorqueRotationMax, 0);
						rigidbody.AddRelativeTorque(new Vector3(flippingTorque, 0, 0));
					}
				}
			} else if(inputThrottle1 > 0) {
				appliedBrakeTorque = false;
				// The target is negative for forward drive, for example an input of 0.5 gives
				// -100, and the exhaust emission rate follows that magnitude.
				inputThrottle = -(inputThrottle1*200f);
				maxTorque = EngineTorque;
				isThrottleDown = true;
				brake = 0;

				Exhaust.emissionRate = -inputThrottle;
			} else {
				appliedBrakeTorque = false;
				isThrottleDown = false;
				inputThrottle = 0;
				maxTorque = BrakeStrength*0.1f;
				brake = 0;

				Exhaust.emissionRate = 5f;
			}

			// wheelVelocityAvg is never negative, so a pending reverse is used on the next frame
			// that is neither paused nor finished, with a positive target of 80.
			if(shouldReverse == true && wheelVelocityAvg > -25f) {
				shouldReverse = false;
				inputThrottle = 80;
				maxTorque = EngineTorque;
				isThrottleDown = true;
			}
		} else {
			// While finished or paused, full EngineTorque with a zero target holds the wheels
			// still.
			inputThrottle = 0;
			maxTorque = EngineTorque;
			brake = 0;
		}

		if(brake != 0 && Brakes.activeSelf == false){
			Brakes.SetActive(true);
		} else if(brake == 0 && Brakes.activeSelf == true) {
			Brakes.SetActive(false);
		}

		EngineStatus engineStatus = new EngineStatus();
		engineStatus.rpm = EngineRPM;
		engineStatus.isThrottleDown = isThrottleDown;
		EventManager.FireSetRPM(engineStatus);

		// Writes the saved local rotations back as world rotations every frame, so the emitters
		// keep one world orientation while the body tilts.
		fire.transform.rotation = fireStartRot;
		smoke.transform.rotation = smokeStartRot;

		// Fire appears above 65 damage and smoke above 30, and both emit faster as damage rises.
		if(damageTotal > 65) {
			firePart.enableEmission = true;
		} else {
			firePart.enableEmission = false;
		}

		if(damageTotal > 30) {
			smokePart.enableEmission = true;
		} else {
			smokePart.enableEmission = false;
		}

		firePart.startSpeed = (damageTotal/100f)*3.5f;
		smokePart.startSpeed = (damageTotal/100f)*0.5f;

		// Damage scales torque by Clamp(100 - damage, 5, 100)/100: 40 damage leaves 0.6 of it and
		// 100 damage leaves 0.05.
		maxTorque *= Mathf.Clamp(100 - damageTotal, 5, 100)/100f;

		// Cleared only after the turn-around and airborne-brake checks have read it; the contact
		// events fill it again before the next Update.
		ClearWheelsInContact();

		frVelocity = FrontRightWheel.rigidbody.angularVelocity.magnitude;
		flVelocity = FrontLeftWheel.rigidbody.angularVelocity.magnitude;
		rrVelocity = RearRightWheel.rigidbody.angularVelocity.magnitude;
		rlVelocity = RearLeftWheel.rigidbody.angularVelocity.magnitude;

		// The +1 inside the sum adds 0.25 to the average, so four wheels at 10 give 10.25 and the
		// value never reaches zero.
		wheelVelocityAvg = Mathf.Abs((frVelocity + flVelocity + rrVelocity + rlVelocity + 1)/4);

		CurrentAngularVelocity = wheelVelocityAvg;

		// Rev limiter: at full throttle above MaxEngineRPM, each rpmBlipInterval RPM drops to
		// MaxEngineRPM - 1000, and RPM is then frozen until the timer passes the interval again.
		if(EngineRPM > MaxEngineRPM && inputThrottle1 >= 0.99f) {
			rpmBlipLength+= Time.deltaTime;
			if(rpmBlipLength > rpmBlipInterval) {
				rpmBlipLength = 0f;
				EngineRPM = MaxEngineRPM - 1000f;
				rpmBlip = true;
			}
		} else if(rpmBlip == true) {
			rpmBlipLength+= Time.deltaTime;
			if(rpmBlipLength > rpmBlipInterval) {
				rpmBlip = false;
			}
		} else {
			// Target RPM is wheel speed divided by the gear ratio, times 150, plus 500, clamped to
			// 0..9000; for example 20/2*150+500 = 2000, approached at a rate of deltaTime*20.
			EngineRPM = Mathf.Lerp(EngineRPM, Mathf.Clamp((wheelVelocityAvg/GearRatioForRPM[CurrentGear])*150+500,0f,9000),Time.deltaTime*20);
		}

		inputThrottle1 = 0;

		ShiftGears();

		// A reverse still pending here uses raw maxTorque; otherwise torque is scaled by the gear
		// ratio and by TorqueCurve at RPM as a fraction of MaxEngineRPM, for example 1500/3000
		// samples the curve at 0.5.
		if(shouldReverse == true) {
			torque = maxTorque;
		} else {
			torque = maxTorque * GearRatioForTorque[CurrentGear] * TorqueCurve.Evaluate(Mathf.Abs(EngineRPM)/MaxEngineRPM);
		}

		float minTorque = 0;
		// Each wheel gets torque times the average speed over its own speed, clamped to 0..200, so
		// slow wheels get more force: torque 100 with an average of 10 gives 200 at speed 5 and 50
		// at speed 20.
		float rrTorque = Mathf.Clamp((torque * wheelVelocityAvg/rrVelocity), minTorque, 200);
		float rlTorque = Mathf.Clamp((torque * wheelVelocityAvg/rlVelocity), minTorque, 200);
		float frTorque = Mathf.Clamp((torque * wheelVelocityAvg/frVelocity), minTorque, 200);
		float flTorque = Mathf.Clamp((torque * wheelVelocityAvg/flVelocity), minTorque, 200);
	
		// angularXDrive returns a copy, so the changed drive has to be assigned back to take
		// effect.
		RearRightLimit.angularXDrive = ChangeMaximumForce(RearRightLimit.angularXDrive, rrJD, rrTorque);
		RearLeftLimit.angularXDrive = ChangeMaximumForce(RearLeftLimit.angularXDrive, rlJD, rlTorque);
		FrontRightLimit.angularXDrive = ChangeMaximumForce(FrontRightLimit.angularXDrive, frJD, frTorque);
		FrontLeftLimit.angularXDrive = ChangeMaximumForce(FrontLeftLimit.angularXDrive, flJD, flTorque);

		// A zero target spin turns each drive's force limit into braking or holding force.
		if(inputThrottle == 0) {
			FrontLeftLimit.targetAngularVelocity = new Vector3(0, 0, 0);
			FrontRightLimit.targetAngularVelocity = new Vector3(0, 0, 0);
			RearLeftLimit.targetAngularVelocity = new Vector3(0, 0, 0);
			RearRightLimit.targetAngularVelocity = new Vector3(0, 0, 0);
		} else {
			// The target spin is inputThrottle times the gear's speed ratio, for example -100 *
			// 0.5 = -50 rad/s about the joint's x axis.
			FrontLeftLimit.targetAngularVelocity = new Vector3(inputThrottle * GearRatioForSpeed[CurrentGear], 0, 0);
			FrontRightLimit.targetAngularVelocity = new Vector3(inputThrottle * GearRatioForSpeed[CurrentGear], 0, 0);
			RearLeftLimit.targetAngularVelocity = new Vector3(inputThrottle * GearRatioForSpeed[CurrentGear], 0, 0);
			RearRightLimit.targetAngularVelocity = new Vector3(inputThrottle * GearRatioForSpeed[CurrentGear], 0, 0);
		}
	}

	public float Velocity {
		get {
			return rigidbody.velocity.magnitude;
		}
	}

	public float WheelVelocityAvg {
		get {
			return wheelVelocityAvg;
		}
	}

	public float CurrentThrottle {
		get {
			return inputThrottle;
		}
	}
	
	public bool ShiftTriggered {
		get {
			return shiftTriggered;
		}
		set {
			shiftTriggered = value;
		}
	}

	#region ALL_UPDATE_OTHER_FUNCTIONS

	/// <summary>
	/// The total stays in 0..100, so negative damage lowers it but never below 0.
	/// </summary>
	void OnDamage(int damage){
		damageTotal += damage;

		damageTotal = Mathf.Clamp(damageTotal, 0, 100);
	}

	/// <summary>
	/// Copies mode, damper and spring from the joint's current drive onto the passed copy and sets
	/// the new force cap; because the mode is copied, drives set to None by LockWheels stay None.
	/// </summary>
	JointDrive ChangeMaximumForce(JointDrive jd, JointDrive jointDrive, float maxForce){
		jointDrive.maximumForce = maxForce;
		jointDrive.mode = jd.mode;
		jointDrive.positionDamper = jd.positionDamper;
		jointDrive.positionSpring = jd.positionSpring;
		return jointDrive;
	}

	void ClearWheelsInContact() {
		wheelsInContact.Clear();
	}

	/// <summary>
	/// Below 4 m/s it drops to gear 0. At or above MaxEngineRPM it scans upward for the first gear
	/// whose predicted RPM falls below the limit; at or below MinEngineRPM it scans downward for
	/// the first gear above the minimum. If no gear matches, the gear stays the same. For example,
	/// speed 40 with ratios [1, 2, 4] predicts 6500, 3500 and 2000, so it picks gear 2.
	/// </summary>
	void ShiftGears() {
		int gear = CurrentGear;

		if(rigidbody.velocity.magnitude < 4f) {
			CurrentGear = 0;
		} else
			if(EngineRPM >= MaxEngineRPM){
			for(int i = 0; i < GearRatioForRPM.Length; i++){
				if((wheelVelocityAvg/GearRatioForRPM[i])*150+500 < MaxEngineRPM) {
					gear = i;
					shiftTriggered = true;
					break;
				}
			}
			CurrentGear = gear;
		} else if(EngineRPM <= MinEngineRPM) {
			for(int i = GearRatioForRPM.Length - 1; i >= 0; i--) {
				if((wheelVelocityAvg/GearRatioForRPM[i])*150+500 > MinEngineRPM) {
					gear = i;
					shiftTriggered = true;
					break;
				}
			}
			CurrentGear = gear;
		}
	}

	/// <summary>
	/// Fixed values: the front spring and damper are divided by the number of front pieces, and the
	/// angular limits double the spring and multiply the damper by 1.33. With two front pieces the
	/// linear limit is 100/5 and the angular limit 200/6.65. SoftJointLimit is a struct, so each
	/// assignment copies it and later edits do not change limits already set.
	/// </summary>
	public void SetTuning() {
		TuningValues tuningValues = new TuningValues();
		tuningValues.frontStiffness = 200f/frontSusp.Count;
		tuningValues.frontDampening = 10f/frontSusp.Count;
		tuningValues.rearStiffness = 200f;
		tuningValues.rearDampening = 10f;

		SoftJointLimit jointLimit; 

		jointLimit = new SoftJointLimit();
		jointLimit.spring = tuningValues.frontStiffness;
		jointLimit.damper = tuningValues.frontDampening;
		foreach(GameObject s in frontSusp){
			s.GetComponent<ConfigurableJoint>().linearLimit = jointLimit;
		}

		jointLimit.spring = tuningValues.frontStiffness*2;
		jointLimit.damper = tuningValues.frontDampening*1.33f;
		foreach(GameObject s in frontSusp){
			s.GetComponent<ConfigurableJoint>().angularZLimit = jointLimit;
		}

		jointLimit.spring = tuningValues.rearStiffness;
		jointLimit.damper = tuningValues.rearDampening;
		foreach(GameObject s in rearSusp){
			s.GetComponent<ConfigurableJoint>().linearLimit = jointLimit;
		}

		jointLimit.spring = tuningValues.rearStiffness*2;
		jointLimit.damper = tuningValues.rearDampening*1.33f;
		foreach(GameObject s in rearSusp){
			s.GetComponent<ConfigurableJoint>().angularZLimit = jointLimit;
		}
	}

	/// <summary>
	/// Always awards 10 points, because isNextTrack keeps its default of false.
	/// </summary>
	public void Reset() {
		StartCoroutine(IEReset());
	}

	/// <summary>
	/// Needs a parent Rigidbody and an object named "Vehicle Holder". The half-second waits let the
	/// frozen bodies settle before they are moved and before they are reattached and released with
	/// zero velocity.
	/// </summary>
	IEnumerator IEReset(bool isNextTrack = false) {
		if(isNextTrack == false) {
			EventManager.FireAddPoints(10);
		}

		rigidbody.isKinematic = true;
		transform.parent.rigidbody.isKinematic = true;

		foreach(Rigidbody r in children) {
			r.isKinematic = true;
		}
		
		inputThrottle = .00001f;
		maxTorque = BrakeStrength;
		
		GetComponent<ConfigurableJoint>().connectedBody = null;
		yield return new WaitForSeconds(.5f);
		
		transform.parent.transform.position = spawnPosition;
		transform.position = spawnPosition;
		transform.localRotation = carRot;
		yield return new WaitForSeconds(.5f);
		
		GetComponent<ConfigurableJoint>().connectedBody = GameObject.Find("Vehicle Holder").rigidbody;
		CurrentGear = 0;
		EngineRPM = 500;
		
		foreach(Rigidbody r in children) {
			r.isKinematic = false;
			r.velocity = Vector3.zero;
		}
		
		rigidbody.isKinematic = false;
		transform.parent.rigidbody.isKinematic = false;
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}

	public void ResetVehicle() {
		StartCoroutine(IEResetVehicle());
	}

	/// <summary>
	/// A car that is turned around earns 5 points and any other car 10. It is placed at its last
	/// Update position, raised to clear the ground found by the rays, and the engine-start event
	/// fires only after every body is released.
	/// </summary>
	IEnumerator IEResetVehicle() {
		if(isTurnedAround == false) {
			EventManager.FireAddPoints(10);
		} else {
			EventManager.FireAddPoints(5);
		}

		rigidbody.isKinematic = true;
		transform.parent.rigidbody.isKinematic = true;
		
		foreach(Rigidbody r in children) {
			r.isKinematic = true;
		}
		
		inputThrottle = .00001f;
		maxTorque = BrakeStrength;
		
		GetComponent<ConfigurableJoint>().connectedBody = null;

		LayerMask onlyHitMask= LayerMaskExtensions.Create(0);

		// Nine downward rays start 101 units up at x -1/0/1 and z -4/-2/0. A hit gives 101 -
		// hit.distance, the height of the ground relative to the car, so a hit at 99 gives 2. The
		// first ray can set a negative value; later rays only raise it.
		float distanceToGround = 0;
		RaycastHit hit;

		//If the BACK of the car's ray is pointing at a beginStopper, ignore it
		if(Physics.Raycast(transform.position + new Vector3(0, 101, -4), -Vector3.up, out hit, 1000f, onlyHitMask)) {
			// The rear rays at z -4 skip beginStopper surfaces so they do not lift the car.
			if(hit.collider.gameObject.tag.Equals("beginStopper") == false) {
				distanceToGround = 101-hit.distance;
			}
		}
		
		if(Physics.Raycast(transform.position + new Vector3(0, 101, -2), -Vector3.up, out hit, 1000f, onlyHitMask)) {
			distanceToGround = Mathf.Max(101-hit.distance, distanceToGround);
		}
		
		if(Physics.Raycast(transform.position + new Vector3(0, 101, 0), -Vector3.up, out hit, 1000f, onlyHitMask)) {
			distanceToGround = Mathf.Max(101-hit.distance, distanceToGround);
		}
		
		if(Physics.Raycast(transform.position + new Vector3(-1, 101, -4), -Vector3.up, out hit, 1000f, onlyHitMask)) {
			if(hit.collider.gameObject.tag.Equals("beginStopper") == false) {
				distanceToGround = Mathf.Max(101-hit.distance, distanceToGround);
			}
		}
		
		if(Physics.Raycast(transform.position + new Vector3(-1, 101, -2), -Vector3.up, out hit, 1000f, onlyHitMask)) {
			distanceToGround = Mathf.Max(101-hit.distance, distanceToGround);
		}
		
		if(Physics.Raycast(transform.position + new Vector3(-1, 101, 0), -Vector3.up, out hit, 1000f, onlyHitMask)) {
			distanceToGround = Mathf.Max(101-hit.distance, distanceToGround);
		}
		
		if(Physics.Raycast(transform.position + new Vector3(1, 101, -4), -Vector3.up, out hit, 1000f, onlyHitMask)) {
			if(hit.collider.gameObject.tag.Equals("beginStopper") == false) {
				distanceToGround = Mathf.Max(101-hit.distance, distanceToGround);
			}
		}
		
		if(Physics.Raycast(transform.position + new Vector3(1, 101, -2), -Vector3.up, out hit, 1000f, onlyHitMask)) {
			distanceToGround = Mathf.Max(101-hit.distance, distanceToGround);
		}
		
		if(Physics.Raycast(transform.position + new Vector3(1, 101, 0), -Vector3.up, out hit, 1000f, onlyHitMask)) {
			distanceToGround = Mathf.Max(101-hit.distance, distanceToGround);
		}

		// The car spawns 2 units back along -z, or at 0 when a beginStopper lies within 4 units
		// behind it.
		int backDistance = -2;
		if(Physics.Raycast(transform.position, Vector3.back, out hit, 4, onlyHitMask)) {
			//If we're backed into the end wall, we need to spawn in a little closer
			if(hit.collider.gameObject.tag.Equals("beginStopper")) {
				backDistance = 0;
			}
		}

		yield return new WaitForSeconds(.05f);
		
		// The vertical offset is 1 plus the highest ground found; the rotation goes back to the
		// one saved in Start.
		transform.parent.transform.position = carPos + new Vector3(0,1+distanceToGround,backDistance);
		transform.localRotation = carRot;
		yield return new WaitForSeconds(.05f);
		
		GetComponent<ConfigurableJoint>().connectedBody = GameObject.Find("Vehicle Holder").rigidbody;
		CurrentGear = 0;
		EngineRPM = 500;
		
		foreach(Rigidbody r in children) {
			r.isKinematic = false;
			r.velocity = Vector3.zero;
		}
		
		rigidbody.isKinematic = false;
		transform.parent.rigidbody.isKinematic = false;
		
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;

		EventManager.FireEngineStart();
	}
	
	public void SetSpawn(Vector3 position) {
		spawnPosition = position;
	}

	/// <summary>
	/// Ids already in the list are ignored, so Count reflects distinct wheels.
	/// </summary>
	void WheelsInContact(int contact) {
		if(!wheelsInContact.Contains(contact)) {
			wheelsInContact.Add(contact);
		}
	}

	void Paused(bool isPaused){
		rigidbody.constraints = RigidbodyConstraints.None;
	}

	/// <summary>
	/// Input that arrives while blockThrottle is set is dropped; everything else passes through
	/// throttleResponseCurve first.
	/// </summary>
	void Throttle(float value){
		if(blockThrottle == false) {
			inputThrottle1 = throttleResponseCurve.Evaluate(value);
		}
	}

	void Reverse(){
		shouldReverse = true;
	}

	public void Finished() {
		isFinished = true;
	}

	/// <summary>
	/// Sets the finished state one second later; the caller has to start it as a coroutine.
	/// </summary>
	public IEnumerator IEFinished() {
		yield return new WaitForSeconds(1f);
		isFinished = true;
	}

	/// <summary>
	/// Drive mode None removes the wheel motors, and locking angular X stops the wheels from
	/// spinning about their axles.
	/// </summary>
	public void LockWheels() {
		JointDrive j  = new JointDrive();
		j.mode = JointDriveMode.None;

		FrontLeftWheel.GetComponent<ConfigurableJoint>().angularXDrive = j;
		FrontRightWheel.GetComponent<ConfigurableJoint>().angularXDrive = j;
		RearLeftWheel.GetComponent<ConfigurableJoint>().angularXDrive = j;
		RearRightWheel.GetComponent<ConfigurableJoint>().angularXDrive = j;

		FrontLeftWheel.GetComponent<ConfigurableJoint>().angularXMotion = ConfigurableJointMotion.Locked;
		FrontRightWheel.GetComponent<ConfigurableJoint>().angularXMotion = ConfigurableJointMotion.Locked;
		RearLeftWheel.GetComponent<ConfigurableJoint>().angularXMotion = ConfigurableJointMotion.Locked;
		RearRightWheel.GetComponent<ConfigurableJoint>().angularXMotion = ConfigurableJointMotion.Locked;
	}

	#endregion
}
