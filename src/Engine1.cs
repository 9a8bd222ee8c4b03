/*
 * Plays engine sound by blending neighbouring RPM-named clips on two sources. SetRPM eases a
 * stored RPM toward each reported value and records the throttle state. A coroutine started in
 * Start reads the RPM every 0.1 seconds, picks the clips around it and sets their volume and pitch
 * from the curves.
 */
using System;
using System.Collections;
using UnityEngine;

public class Engine1 : MonoBehaviour
{
    private float maxRPM = 7500f;

	private float rpm;

	public AudioClip[] clipsLoad;

	public AudioSource source1;

	public AudioSource source2;

	public AnimationCurve volumeCurve;

	public AnimationCurve pitchCurve;

    public float pitchMultiplier = 1f;

    private float volumeMultiplier = 0.1f;

	private EngineSound[] sounds;

	private EngineSound low;

	private EngineSound high;

	public float timeFactor = 0.1f;

	private bool throttleDown;

	private float timePassed;

	private void OnEnable()
	{
		EventManager.OnSetRPM += SetRPM;
	}

	private void OnDisable()
	{
		EventManager.OnSetRPM -= SetRPM;
	}

	private void Start()
	{
		sounds = new EngineSound[clipsLoad.Length];
		int count = 0;
		for (int i = 0; i < clipsLoad.Length; i++)
		{
			if (clipsLoad[i])
			{
				// Each clip's name must parse as an integer RPM, and the search below relies on
				// the list ascending.
				sounds[count++] = new EngineSound(int.Parse(clipsLoad[i].name), clipsLoad[i]);
			}
		}
		Array.Resize(ref sounds, count);
		StartCoroutine(ChangeEngineClips());
	}

	private IEnumerator ChangeEngineClips()
	{
		while (true)
		{
			if (throttleDown)
			{
				pitchMultiplier = 0.7f;
			}
			else
			{
				pitchMultiplier = 0.4f;
			}
			float currentDiff = 0f;
			float soundsDiff = 0f;
			float lowRatioVolume = 0f;
			float highRatioVolume = 0f;
			float lowRatioPitch = 1f;
			float highRatioPitch = 1f;
			// Below the first sample, the first clip is pitched down by rpm divided by that
			// sample's RPM, and it starts only when source2 is idle.
			if (rpm <= sounds[0].rpm)
			{
				highRatioVolume = 0.3f;
				highRatioPitch = rpm / sounds[0].rpm;
				source2.pitch = highRatioPitch;
				if (!source2.isPlaying)
				{
					source2.PlayOneShot(sounds[0].clip, highRatioVolume);
				}
			}
			else if (rpm >= sounds[sounds.Length - 1].rpm)
			{
				// Above the last sample, source1 restarts the last clip on every tick, pitched up
				// by the same kind of ratio.
				currentDiff = rpm - sounds[sounds.Length - 1].rpm;
				lowRatioVolume = 1f * volumeMultiplier;
				lowRatioPitch = rpm / sounds[sounds.Length - 1].rpm;
				source1.pitch = lowRatioPitch;
				source1.Stop();
				source2.Stop();
				source1.PlayOneShot(sounds[sounds.Length - 1].clip, lowRatioVolume);
			}
			else
			{
				for (int i = sounds.Length - 1; i >= 0; i--)
				{
					// The downward scan finds the highest sample below rpm. With samples at 1000
					// and 2000 and an rpm of 1250, the curves are read at 0.25 for the low clip
					// and at 0.75 for the high clip.
					if (rpm > sounds[i].rpm)
					{
						currentDiff = sounds[i + 1].rpm - sounds[i].rpm;
						float lowRpmDiff = rpm - sounds[i].rpm;
						float highRpmDiff = sounds[i + 1].rpm - rpm;
						soundsDiff = sounds[i + 1].Difference(sounds[i]);
						highRatioVolume = volumeCurve.Evaluate(highRpmDiff / currentDiff) * volumeMultiplier;
						lowRatioVolume = volumeCurve.Evaluate(lowRpmDiff / currentDiff) * volumeMultiplier;
						lowRatioPitch = pitchCurve.Evaluate(lowRpmDiff / currentDiff) * pitchMultiplier;
						highRatioPitch = pitchCurve.Evaluate(highRpmDiff / currentDiff) * pitchMultiplier;
						source1.volume = lowRatioVolume;
						source1.pitch = lowRatioPitch;
						source2.volume = highRatioVolume;
						source2.pitch = highRatioPitch;
						if (!sounds[i].Equals(low))
						{
							source1.Stop();
							source1.PlayOneShot(sounds[i].clip);
						}
						if (!sounds[i + 1].Equals(high))
						{
							source2.Stop();
							source2.PlayOneShot(sounds[i + 1].clip);
						}
						low = sounds[i];
						high = sounds[i + 1];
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
		// timePassed only grows, so each call moves rpm further toward the target. Once the calls
		// add up to 5 s of frame time, t is 0.01; from 500 s on, Lerp clamps t to 1 and rpm
		// matches the reported value. Values under 500 are raised to 500.
		rpm = Mathf.Lerp(rpm, Mathf.Abs(status.rpm), timePassed / 500f);
		rpm = ((rpm < 500f) ? 500f : rpm);
		throttleDown = status.isThrottleDown;
	}
}
