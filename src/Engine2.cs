/*
 * Turns RPM updates from EventManager.OnSetRPM into a two-source engine sound. SetRPM smooths each
 * incoming value into rpm. Start sorts the clips into an even and an odd list, reading each clip's
 * RPM from its asset name, and starts a coroutine. Every 0.1 s that coroutine finds the pair of
 * clips that brackets rpm and crossfades them. source0 only ever gets even-list clips and source1
 * only odd-list clips, so the two sources take turns as rpm climbs through the clip table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Engine2 : MonoBehaviour
{
	private float rpm;
	private float maxRPM= 7500;
	/// <summary>
	/// Must be ordered by ascending RPM and named with plain integers such as 1000. int.Parse
	/// throws on any other name, and the bracket search assumes even and odd entries interleave.
	/// </summary>
	public AudioClip[] clipsLoad;
	public AudioSource source0;
	public AudioSource source1;
	
	public float pitchMultiplier = 1f;
	private float volumeMultiplier = 1f;
	public float timeFactor = 0.1f;
	private bool throttleDown;
	
	private List<EngineSound> soundsEven;
	private List<EngineSound> soundsOdd;
	
	private EngineSound low, high; // We could change this to use 3 sounds at once
	private float timePassed = 0f;
	
	public AnimationCurve volumeCurve;
	public AnimationCurve pitchCurve;

	void OnEnable() {
		EventManager.OnSetRPM += SetRPM;
	}
	
	void OnDisable() {
		EventManager.OnSetRPM -= SetRPM;
	}
	
	void Start()
	{
		soundsEven = new List<EngineSound>();
		soundsOdd = new List<EngineSound>();
		
		for(int i=0;i < clipsLoad.Length; i++)
		{
			if(clipsLoad[i])
			{
				// Parity comes from the array index, not the list size, so a null slot does not
				// shift the split of later clips. Example: names 1000, 2000, 3000, 4000 give even
				// [1000, 3000] and odd [2000, 4000].
				if(i % 2 == 0)
				{
					soundsEven.Add(new EngineSound(int.Parse(clipsLoad[i].name), clipsLoad[i]));
				}
				else
				{
					soundsOdd.Add(new EngineSound(int.Parse(clipsLoad[i].name), clipsLoad[i]));
				}
			}
		}
		
		foreach(EngineSound sound in soundsEven)
		{
			Debug.Log(sound.rpm);
		}
		
		foreach(EngineSound sound in soundsOdd)
		{
			Debug.Log(sound.rpm);
		}
		
		StartCoroutine(ChangeEngineClips());
	}
	
	IEnumerator ChangeEngineClips()
	{
		// Check that RPM is inside the range
		// Find highest RPM that is lower than current
		// Find lowest RPM that is higher than current
		float currentDiff = 0f;
		float lowRatioVolume = 1f;
		float highRatioVolume = 1f;
		
		float lowRatioPitch = 1f;
		float highRatioPitch = 1f;
		
		while(true)
		{
			// Any inspector value of pitchMultiplier is overwritten here on every tick.
			if(throttleDown)
			{
				pitchMultiplier = 0.6f;
			}
			else
			{
				pitchMultiplier = 0.4f;
			}
			
			if(rpm <= soundsEven[0].rpm)
			{
				Debug.Log("Play Lowest Sound");
			}
			else if(rpm >= soundsEven[soundsEven.Count -1].rpm || rpm >= soundsOdd[soundsOdd.Count-1].rpm)
			{
				Debug.Log("Play Highest Sound");
			}
			else
			{
				Debug.Log("Play Middle Sounds: " + rpm);
				// Scans down for the highest even clip below rpm, then takes the upper neighbour
				// from the odd list or the next even clip. With the example lists, rpm 2500 stops
				// at i = 0 and, being above odd 2000, pairs odd 2000 with even 3000. That gives
				// currentDiff 1000 and both distances 500, so both curves are read at 0.5.
				for(int i = soundsEven.Count - 1; i >= 0; i--)
				{
					if(rpm > soundsEven[i].rpm)
					{
						if(rpm > soundsOdd[i].rpm)
						{
							currentDiff = soundsEven[i+1].rpm - soundsOdd[i].rpm;
							
							float lowRpmDiff = rpm - soundsOdd[i].rpm;
							float highRpmDiff = soundsEven[i+1].rpm - rpm;
							
							highRatioVolume = volumeCurve.Evaluate(highRpmDiff / currentDiff) * volumeMultiplier;
							lowRatioVolume = volumeCurve.Evaluate(lowRpmDiff / currentDiff) * volumeMultiplier;
							
							lowRatioPitch = pitchCurve.Evaluate(lowRpmDiff / currentDiff) * pitchMultiplier;
							highRatioPitch = pitchCurve.Evaluate(highRpmDiff / currentDiff) * pitchMultiplier;
							
							source1.volume = lowRatioVolume;
							source1.pitch = lowRatioPitch;
							source0.volume = highRatioVolume;
							source0.pitch = highRatioPitch;
							
							// Clips are swapped only when they differ, so an unchanged clip keeps
							// playing without restarting.
							if(soundsEven[i+1].clip.Equals(source0.clip) == false)
							{
								source0.Stop();
								source0.clip = soundsEven[i+1].clip;
								source0.Play();
							}
							if(soundsOdd[i].clip.Equals(source1.clip) == false)
							{
								source1.clip = soundsOdd[i].clip;
								source1.Play();
							}
							Debug.Log("HighVolume: " + highRatioVolume + ", LowVolume: " + lowRatioVolume);
						}
						else
						{
							currentDiff = soundsOdd[i].rpm - soundsEven[i].rpm;
							
							float lowRpmDiff = rpm - soundsEven[i].rpm;
							float highRpmDiff = soundsOdd[i].rpm - rpm;
							
							highRatioVolume = volumeCurve.Evaluate(highRpmDiff / currentDiff) * volumeMultiplier;
							lowRatioVolume = volumeCurve.Evaluate(lowRpmDiff / currentDiff) * volumeMultiplier;
							
							lowRatioPitch = pitchCurve.Evaluate(lowRpmDiff / currentDiff) * pitchMultiplier;
							highRatioPitch = pitchCurve.Evaluate(highRpmDiff / currentDiff) * pitchMultiplier;
							
							source0.volume = lowRatioVolume;
							source0.pitch = lowRatioPitch;
							source1.volume = highRatioVolume;
							source1.pitch = highRatioPitch;
							
							if(soundsOdd[i].clip.Equals(source1.clip) == false)
							{
								source1.Stop();
								source1.clip = soundsOdd[i].clip;
								source1.Play();
							}
							if(soundsEven[i].clip.Equals(source0.clip) == false)
							{
								source0.clip = soundsEven[i].clip;
								source0.Play();
							}
							Debug.Log("HighVolume: " + highRatioVolume + ", LowVolume: " + lowRatioVolume);
						}
						break;
					}
				}
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void SetRPM(EngineStatus status)
	{
		timePassed += Time.deltaTime;
		// The Lerp weight is timePassed / 500, and timePassed grows by deltaTime on every call.
		// After 50 s the weight is 0.1, so each call moves rpm a tenth of the way to the target,
		// and from 500 s on it reaches the target outright. Abs treats negative RPM like positive.
		rpm = Mathf.Lerp (rpm, Mathf.Abs (status.rpm), (timePassed) / 500);
		rpm = rpm < 500 ? 500 : rpm;
		throttleDown = status.isThrottleDown;
	}
}

/// <summary>
/// Pairs a clip with its RPM value; the parameterless constructor uses 1000 RPM and no clip.
/// </summary>
public class EngineSound
{
	public int rpm;
	public float volume;
	public float pitch;
	public AudioClip clip;
	
	public EngineSound()
	{
		rpm = 1000; // Should be something above idle
		volume = 1f;
		pitch = 1f;
		clip = null;
	}
	
	public EngineSound(int rpm, AudioClip clip)
	{
		this.rpm = rpm;
		volume = 1f;
		pitch = 1f;
		this.clip = clip;
	}
	
	/// <summary>
	/// Absolute RPM gap, e.g. 3000 and 2000 give 1000.
	/// </summary>
	public int Difference(EngineSound sound)
	{
		return System.Math.Abs(rpm - sound.rpm);
	}
}
