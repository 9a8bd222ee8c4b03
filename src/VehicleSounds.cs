/*
 * Blends eight looping engine clips, four for throttle on and four for throttle off, into one
 * engine sound driven by a PlayerCar1. Nothing plays until the engine start event calls
 * StartEngine. That call builds each clip's volume curve over normalized RPM from the in, mid and
 * out templates and creates the audio sources as child objects. Each Update then reads every
 * clip's volume off its curve at the current EngineRPM and sets pitch from the same RPM. A
 * smoothed load, found by comparing throttle input with wheel speed, splits the volume between the
 * on and off banks, and a shift sound plays with a cooldown.
 */
using UnityEngine;

public class VehicleSounds : MonoBehaviour
{
	public AudioClip engineThrottleIdle;

	public AudioClip engineThrottleLow;

	public AudioClip engineThrottleMid;

	public AudioClip engineThrottleHigh;

	/// <summary>
	/// Volume curves over normalized RPM. Any curves set in the Inspector are replaced when
	/// StartEngine runs.
	/// </summary>
	public AnimationCurve throttleIdleCurve;

	public AnimationCurve throttleLowCurve;

	public AnimationCurve throttleMidCurve;

	public AnimationCurve throttleHighCurve;

	public AudioClip engineNoThrottleIdle;

	public AudioClip engineNoThrottleLow;

	public AudioClip engineNoThrottleMid;

	public AudioClip engineNoThrottleHigh;

	public AnimationCurve noThrottleIdleCurve;

	public AnimationCurve noThrottleLowCurve;

	public AnimationCurve noThrottleMidCurve;

	public AnimationCurve noThrottleHighCurve;

	public AudioClip startEngine;

	public GameObject enginePosition;

	public AudioClip transmission;

	public AudioClip shiftTrigger;

	private AudioSource engineThrottleSourceIdle;

	private AudioSource engineThrottleSourceLow;

	private AudioSource engineThrottleSourceMid;

	private AudioSource engineThrottleSourceHigh;

	private AudioSource engineNoThrottleSourceIdle;

	private AudioSource engineNoThrottleSourceLow;

	private AudioSource engineNoThrottleSourceMid;

	private AudioSource engineNoThrottleSourceHigh;

	private AudioSource startEngineSource;

	private AudioSource transmissionSource;

	private AudioSource brakeNoiseSource;

	private AudioSource[] skidSource;

	private AudioSource crashHiSpeedSource;

	private AudioSource crashLowSpeedSource;

	private AudioSource scrapeNoiseSource;

	private AudioSource shiftTriggerSource;

	private AudioSource windSource;

	private AudioSource[] rollingNoiseSource;

	public PlayerCar1 carController;

	public float engineThrottleVolume = 0.35f;

	public float engineThrottlePitchFactor = 1f;

	public float engineNoThrottleVolume = 0.35f;

	public float engineNoThrottlePitchFactor = 1f;

	public float startEngineVolume = 1f;

	public float startEnginePitch = 1f;

	public float transmissionVolume = 0.5f;

	public float transmissionVolumeReverse = 0.5f;

	public float transmissionSourcePitch = 1f;

	public float shiftTriggerVolume = 1f;

	public Transform[] wheels = new Transform[4];

	/// <summary>
	/// RPM that maps to 1 on the curve axis. StartEngine divides its fixed band edges by this
	/// value, so with the default 6000 the high band begins rising at about 0.71 and peaks from
	/// about 0.83 to 1.
	/// </summary>
	public float maxRpm = 6000f;

	private float lastShift;

	/// <summary>
	/// Minimum gap in seconds between shift sounds. lastShift holds the earliest time the next one
	/// may play.
	/// </summary>
	private float timeBetweenShiftSounds = 1f;

	private bool rimScraping;

	/// <summary>
	/// Smoothed weights for the throttle-on and throttle-off banks. Update eases both toward a
	/// target every frame.
	/// </summary>
	private float loadThrottle = 0.5f;

	private float loadNoThrottle = 0.5f;

	private float volumeFactor;

	private int i;

	private int k;

	/// <summary>
	/// Shape templates for CreateClipCurve. Their key times are overwritten and their values kept,
	/// so In and Out need at least three keys each and Mid at least five.
	/// </summary>
	public AnimationCurve templateIn;

	public AnimationCurve templateMid;

	public AnimationCurve templateOut;

	/// <summary>
	/// Set by StartEngine. Update mixes nothing until this is true, because the audio sources exist
	/// only after that call.
	/// </summary>
	public bool isStarted;

	/// <summary>
	/// Smoothed copy of CurrentAngularVelocity that Update compares with the throttle input.
	/// </summary>
	private float velocity;

	/// <summary>
	/// Adds a child object with an AudioSource at the given local position and returns the source.
	/// Looping sources begin at zero volume and stay silent until Update sets their volume.
	/// playOnAwake is turned off, so only playImmediately starts playback.
	/// </summary>
	private AudioSource CreateAudioSource(AudioClip clip, bool loop, bool playImmediately, Vector3 position)
	{
		GameObject audioObject = new GameObject("audio");
		audioObject.transform.parent = base.transform;
		audioObject.transform.localPosition = position;
		audioObject.transform.localRotation = Quaternion.identity;
		audioObject.AddComponent(typeof(AudioSource));
		audioObject.audio.clip = clip;
		audioObject.audio.playOnAwake = false;
		if (!loop)
		{
			audioObject.audio.loop = false;
		}
		else
		{
			audioObject.audio.volume = GameManager.SFX * 0f;
			audioObject.audio.loop = true;
		}
		if (playImmediately)
		{
			audioObject.audio.Play();
		}
		return audioObject.audio;
	}

	/// <summary>
	/// Builds the volume curve for one RPM band by copying a template's keys and moving their times
	/// to begin, top1, top2 and end divided by maxRPM. Because AnimationCurve.keys returns a copy,
	/// the templates stay unchanged. A top1 of zero selects templateIn, a top2 equal to maxRPM
	/// selects templateOut, and any other band uses templateMid. Example: with maxRPM 6000, the low
	/// band 700, 1200, 2400, 3100 gives key times of about 0.117, 0.2, 0.4 and 0.517.
	/// </summary>
	private AnimationCurve CreateClipCurve(float maxRPM, float begin, float top1, float top2, float end)
	{
		Keyframe[] keyframeArray = new Keyframe[0];
		// This test comes first, so a band with top1 at zero uses templateIn even when top2 equals
		// maxRPM.
		if (top1 == 0f)
		{
			keyframeArray = this.templateIn.keys;
			keyframeArray[1].time = (top2 / maxRPM);
			keyframeArray[2].time = (end / maxRPM);
		}
		else if (top2 == maxRPM)
		{
			keyframeArray = this.templateOut.keys;
			keyframeArray[1].time = (begin / maxRPM);
			keyframeArray[2].time = (top1 / maxRPM);
		}
		else
		{
			keyframeArray = this.templateMid.keys;
			keyframeArray[1].time = (begin / maxRPM);
			keyframeArray[2].time = (top1 / maxRPM);
			keyframeArray[3].time = (top2 / maxRPM);
			keyframeArray[4].time = (end / maxRPM);
		}
		return new AnimationCurve(keyframeArray);
	}

	private void OnDisable()
	{
		EventManager.OnEngineStart -= this.StartEngine;
	}

	/// <summary>
	/// The handler is subscribed only while the component is enabled. The matching removal in
	/// OnDisable stops a disabled or destroyed component from being called on engine start.
	/// </summary>
	private void OnEnable()
	{
		EventManager.OnEngineStart += this.StartEngine;
	}

	/// <summary>
	/// Rebuilds all eight curves from fixed band edges on every call. The audio sources are created
	/// only on the first call, with engineThrottleSourceHigh serving as the sign that they already
	/// exist.
	/// </summary>
	private void StartEngine()
	{
		this.isStarted = true;
		this.throttleIdleCurve = this.CreateClipCurve(this.maxRpm, 0f, 0f, 700f, 1200f);
		// The band edges overlap: low spans 700 to 3100 and mid spans 2400 to 5000, so the two
		// bands share the range from 2400 to 3100.
		this.throttleLowCurve = this.CreateClipCurve(this.maxRpm, 700f, 1200f, 2400f, 3100f);
		this.throttleMidCurve = this.CreateClipCurve(this.maxRpm, 2400f, 3100f, 4250f, 5000f);
		this.throttleHighCurve = this.CreateClipCurve(this.maxRpm, 4250f, 5000f, this.maxRpm, 0f);
		this.noThrottleIdleCurve = this.CreateClipCurve(this.maxRpm, 0f, 0f, 700f, 1200f);
		this.noThrottleLowCurve = this.CreateClipCurve(this.maxRpm, 700f, 1200f, 2400f, 3100f);
		this.noThrottleMidCurve = this.CreateClipCurve(this.maxRpm, 2400f, 3100f, 4250f, 5000f);
		this.noThrottleHighCurve = this.CreateClipCurve(this.maxRpm, 4250f, 5000f, this.maxRpm, 0f);
		Vector3 engineLocalPosition = Vector3.zero;
		if (this.enginePosition != null)
		{
			engineLocalPosition = base.transform.InverseTransformPoint(this.enginePosition.transform.position);
		}
		if (this.engineThrottleSourceHigh == null)
		{
			this.engineThrottleSourceIdle = this.CreateAudioSource(this.engineThrottleIdle, true, true, engineLocalPosition);
			this.engineThrottleSourceLow = this.CreateAudioSource(this.engineThrottleLow, true, true, engineLocalPosition);
			this.engineThrottleSourceMid = this.CreateAudioSource(this.engineThrottleMid, true, true, engineLocalPosition);
			this.engineThrottleSourceHigh = this.CreateAudioSource(this.engineThrottleHigh, true, true, engineLocalPosition);
			this.engineNoThrottleSourceIdle = this.CreateAudioSource(this.engineNoThrottleIdle, true, true, engineLocalPosition);
			this.engineNoThrottleSourceLow = this.CreateAudioSource(this.engineNoThrottleLow, true, true, engineLocalPosition);
			this.engineNoThrottleSourceMid = this.CreateAudioSource(this.engineNoThrottleMid, true, true, engineLocalPosition);
			this.engineNoThrottleSourceHigh = this.CreateAudioSource(this.engineNoThrottleHigh, true, true, engineLocalPosition);
			this.transmissionSource = this.CreateAudioSource(this.transmission, true, true, Vector3.zero);
			this.startEngineSource = this.CreateAudioSource(this.startEngine, true, false, engineLocalPosition);
			this.startEngineSource.volume = GameManager.SFX * this.startEngineVolume;
			this.startEngineSource.pitch = this.startEnginePitch;
			// Non-looping source. Update plays the shift clip through it with PlayOneShot.
			this.shiftTriggerSource = this.CreateAudioSource(this.shiftTrigger, false, false, Vector3.zero);
			this.shiftTriggerSource.volume = GameManager.SFX * this.shiftTriggerVolume;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		// In the editor the shift volume is refreshed every frame, so Inspector changes are heard
		// at once. Outside the editor it is set only when a shift plays.
		if (Application.isEditor && this.shiftTriggerSource != null)
		{
			this.shiftTriggerSource.volume = GameManager.SFX * this.shiftTriggerVolume;
		}
		// carController goes through Unity's object truth test, so a destroyed controller also
		// stops the mixing.
		if (this.carController && this.isStarted)
		{
			// With Time.deltaTime as the lerp factor, velocity closes about that fraction of its
			// gap to the wheel speed each frame.
			this.velocity = Mathf.Lerp(this.velocity, this.carController.CurrentAngularVelocity, Time.deltaTime);
			float targetLoad = 0f;
			// Chooses a target load by comparing the negated inputThrottle with the smoothed
			// velocity. Zero input gives 0, input more than 10 above velocity gives 1, input more
			// than 10 below gives 0, and input within 10 either way gives 0.5. Example: velocity
			// 30 with a negated input of 45 gives 1, and with 35 gives 0.5. A gap of exactly 10
			// matches none of the cases and leaves the target at 0.
			if (-this.carController.inputThrottle == 0f)
			{
				targetLoad = 0f;
			}
			else if (this.velocity + 10f < -this.carController.inputThrottle)
			{
				targetLoad = 1f;
			}
			else if (this.velocity - 10f > -this.carController.inputThrottle)
			{
				targetLoad = 0f;
			}
			else if (this.velocity + 10f > -this.carController.inputThrottle && this.velocity - 10f < -this.carController.inputThrottle)
			{
				targetLoad = 0.5f;
			}
			this.loadThrottle = Mathf.Lerp(this.loadThrottle, targetLoad, Time.deltaTime * 2f);
			// The off bank aims at 1.2 minus the target, so it settles at 0.2 when the target is 1
			// and at 1.2 when the target is 0. Both banks ease at twice deltaTime.
			this.loadNoThrottle = Mathf.Lerp(this.loadNoThrottle, 1.2f - targetLoad, Time.deltaTime * 2f);
			// RPM is clamped to 200 through maxRpm + 200 and divided by maxRpm. With 6000, the
			// curve input runs from about 0.033 to about 1.033, and the pitch input, three times
			// larger, runs from 0.1 to 3.1.
			float curveInput = Mathf.Clamp(this.carController.EngineRPM, 200f, this.maxRpm + 200f) / this.maxRpm;
			float pitchInput = Mathf.Clamp(this.carController.EngineRPM, 200f, this.maxRpm + 200f) / this.maxRpm * 3f;
			float bandVolume = this.throttleIdleCurve.Evaluate(curveInput);
			// Each volume is the global SFX level times the band curve at this RPM times the bank
			// load times the bank volume.
			this.engineThrottleSourceIdle.volume = GameManager.SFX * bandVolume * this.loadThrottle * this.engineThrottleVolume;
			// Idle clips use the raw pitch value while the other bands add 0.5. At 3000 RPM with a
			// factor of 1, idle plays at pitch 1.5 and the other bands at 2.0.
			this.engineThrottleSourceIdle.pitch = this.engineThrottlePitchFactor * pitchInput;
			bandVolume = this.throttleLowCurve.Evaluate(curveInput);
			this.engineThrottleSourceLow.volume = GameManager.SFX * bandVolume * this.loadThrottle * this.engineThrottleVolume;
			this.engineThrottleSourceLow.pitch = 0.5f + this.engineThrottlePitchFactor * pitchInput;
			bandVolume = this.throttleMidCurve.Evaluate(curveInput);
			this.engineThrottleSourceMid.volume = GameManager.SFX * bandVolume * this.loadThrottle * this.engineThrottleVolume;
			this.engineThrottleSourceMid.pitch = 0.5f + this.engineThrottlePitchFactor * pitchInput;
			bandVolume = this.throttleHighCurve.Evaluate(curveInput);
			this.engineThrottleSourceHigh.volume = GameManager.SFX * bandVolume * this.loadThrottle * this.engineThrottleVolume;
			this.engineThrottleSourceHigh.pitch = 0.5f + this.engineThrottlePitchFactor * pitchInput;
			bandVolume = this.noThrottleIdleCurve.Evaluate(curveInput);
			this.engineNoThrottleSourceIdle.volume = GameManager.SFX * bandVolume * this.loadNoThrottle * this.engineNoThrottleVolume;
			this.engineNoThrottleSourceIdle.pitch = this.engineNoThrottlePitchFactor * pitchInput;
			bandVolume = this.noThrottleLowCurve.Evaluate(curveInput);
			this.engineNoThrottleSourceLow.volume = GameManager.SFX * bandVolume * this.loadNoThrottle * this.engineNoThrottleVolume;
			this.engineNoThrottleSourceLow.pitch = 0.5f + this.engineNoThrottlePitchFactor * pitchInput;
			bandVolume = this.noThrottleMidCurve.Evaluate(curveInput);
			this.engineNoThrottleSourceMid.volume = GameManager.SFX * bandVolume * this.loadNoThrottle * this.engineNoThrottleVolume;
			this.engineNoThrottleSourceMid.pitch = 0.5f + this.engineNoThrottlePitchFactor * pitchInput;
			bandVolume = this.noThrottleHighCurve.Evaluate(curveInput);
			this.engineNoThrottleSourceHigh.volume = GameManager.SFX * bandVolume * this.loadNoThrottle * this.engineNoThrottleVolume;
			this.engineNoThrottleSourceHigh.pitch = 0.5f + this.engineNoThrottlePitchFactor * pitchInput;
			// ShiftTriggered is cleared only when the sound actually plays. A shift raised during
			// the cooldown is therefore kept and sounds once lastShift has passed.
			if (this.carController.ShiftTriggered && Time.time > this.lastShift)
			{
				this.shiftTriggerSource.volume = GameManager.SFX * this.shiftTriggerVolume;
				this.shiftTriggerSource.PlayOneShot(this.shiftTrigger);
				this.carController.ShiftTriggered = false;
				this.lastShift = Time.time + this.timeBetweenShiftSounds;
			}
		}
		this.k = 0;
		this.rimScraping = false;
	}
}
