/*
 * Crossfades two audio sources between recorded engine clips according to engine speed. SetRPM
 * stores a clamped RPM; Update turns it into a fraction of maxRPM, DetermineClips picks the two
 * clips whose ratios bracket that fraction, and SetAudioProperties sets their volumes from the
 * position between them.
 */
using UnityEngine;

public class Engine : MonoBehaviour
{
	private float maxRPM;

	private float rpm;

	public AudioClip[] clipsLoad;

	private float[] clipRatiosLoad;

	public AudioSource lowerLoad;

	public AudioSource higherLoad;

	private float currentLowLoad;

	private float currentHiLoad;

	private float engineRPMLoad;

	private float incrementorLoad;

	private float speedLoad = 0.003f;

	public AudioClip[] clipsNoLoad;

	private float[] clipRatiosNoLoad;

	public AudioSource lowerNoLoad;

	public AudioSource higherNoLoad;

	private float currentLowNoLoad;

	private float currentHiNoLoad;

	private float engineRPMNoLoad;

	private float incrementorNoLoad;

	private float volumeAdjustment = 0.5f;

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
		// Each clip's name is parsed as its RPM and divided by maxRPM, so SetMaxRPM must run
		// before Start; a name that is not a number makes float.Parse throw.
		clipRatiosLoad = new float[clipsLoad.Length];
		for (int i = 0; i < clipsLoad.Length; i++)
		{
			if (clipsLoad[i])
			{
				clipRatiosLoad[i] = float.Parse(clipsLoad[i].name) / maxRPM;
			}
		}
	}

	private void Update()
	{
		incrementorLoad += Time.deltaTime * speedLoad;
		// Uses engineRPMLoad before it is refreshed below, so the sound trails the reported RPM by
		// one frame.
		float rpmRat = engineRPMLoad / maxRPM;
        DetermineClips(clipsLoad, clipRatiosLoad, ref lowerLoad, ref higherLoad, ref currentLowLoad, ref currentHiLoad, rpmRat);
        SetAudioProperties(ref lowerLoad, ref higherLoad, ref currentLowLoad, ref currentHiLoad, rpmRat);
		engineRPMLoad = rpm;
	}

	public void SetMaxRPM(float max)
	{
		maxRPM = max;
	}

	public void SetRPM(EngineStatus status)
	{
		// Clamps the absolute RPM to at most maxRPM, then raises any value under 500 to 500.
		rpm = Mathf.Abs(status.rpm) > maxRPM ? maxRPM : Mathf.Abs(status.rpm);
		rpm = rpm < 500f ? 500f : rpm;
	}

    private void SetClips(ref AudioSource lower, ref AudioSource higher, AudioClip lowClip, AudioClip hiClip)
	{
		lower.clip = lowClip;
		lower.Play();
		higher.clip = hiClip;
		higher.Play();
	}

    private void DetermineClips(AudioClip[] clips, float[] clipRatios, ref AudioSource lower, ref AudioSource higher, ref float currentLow, ref float currentHi, float rpmRat)
	{
		for (int i = 0; i < clips.Length; i++)
		{
			// The ratios must ascend. With ratios 0.2, 0.5 and 0.8 and an rpmRat of 0.6, the loop
			// stops at i = 2 and blends clips 1 and 2 over the range 0.5–0.8. Below 0.2, only the
			// higher source plays clip 0; above 0.8, only the lower source plays the last clip.
			if (i == 0 && rpmRat <= clipRatios[0])
			{
				if (clips[0] != higher.clip)
				{
					SetClips(ref lower, ref higher, null, clips[0]);
				}
				currentLow = 0f;
				currentHi = clipRatios[0];
				break;
			}
			if (i == clips.Length - 1 && rpmRat > clipRatios[i])
			{
				if (clips[i] != lower.clip)
				{
					SetClips(ref lower, ref higher, clips[i], null);
				}
				currentLow = clipRatios[i];
				currentHi = 1f;
				break;
			}
			if (rpmRat <= clipRatios[i])
			{
				// Both sources restart only when the bracketing pair changes, so a steady RPM
				// keeps them playing.
				if (clips[i - 1] != lower.clip || clips[i] != higher.clip)
				{
					SetClips(ref lower, ref higher, clips[i - 1], clips[i]);
				}
				currentLow = clipRatios[i - 1];
				currentHi = clipRatios[i];
				break;
			}
		}
	}

    private void SetAudioProperties(ref AudioSource lower, ref AudioSource higher, ref float lowerClipRatio, ref float higherClipRatio, float rpmRat)
	{
		// With a range of 0.5–0.8 and an rpmRat of 0.6, the lower source gets 0.2/0.3 × 0.5 ≈ 0.33
		// and the higher source gets 0.1/0.3 × 0.5 ≈ 0.17.
		lower.volume = (higherClipRatio - rpmRat) / (higherClipRatio - lowerClipRatio) * volumeAdjustment;
		higher.volume = (rpmRat - lowerClipRatio) / (higherClipRatio - lowerClipRatio) * volumeAdjustment;
	}
}
