/*
 * Smooths RPM from EventManager.OnSetRPM and, every 0.1 s, makes one of four audio sources audible
 * by setting its volume to 1 and the rest to 0. Only volumes change here; the playback state of
 * the sources is left as it is.
 */
using UnityEngine;
using System.Collections;

public class Engine3 : MonoBehaviour
{
	private float rpm;
	private float maxRPM= 7500;
	public AudioSource idle;
	public AudioSource rpmLow;
	public AudioSource rpmMid;
	public AudioSource rpmHigh;
	
	public float pitchMultiplier = 1f;
	private float volumeMultiplier = 1f;
	public float timeFactor = 0.1f;
	private bool throttleDown;
	
	private float timePassed = 0f;

	void OnEnable() {
		EventManager.OnSetRPM += SetRPM;
	}
	
	void OnDisable() {
		EventManager.OnSetRPM -= SetRPM;
	}
	
	void Start()
	{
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
			if(throttleDown)
			{
				pitchMultiplier = 0.6f;
			}
			else
			{
				pitchMultiplier = 0.4f;
			}
			
			// Bands: up to 750 is idle, up to 3000 low, up to 4800 mid, and above that high.
			// Before the first SetRPM call rpm is 0, which selects idle; after that call, rpm is
			// at least 500.
			if(rpm <= 750)
			{
				idle.volume = 1;
				rpmLow.volume = 0;
				rpmMid.volume = 0;
				rpmHigh.volume = 0;
			}
			else if(rpm <= 3000)
			{
				idle.volume = 0;
				rpmLow.volume = 1;
				rpmMid.volume = 0;
				rpmHigh.volume = 0;
			}
			else if(rpm <= 4800)
			{
				idle.volume = 0;
				rpmLow.volume = 0;
				rpmMid.volume = 1;
				rpmHigh.volume = 0;
			}
			else
			{
				idle.volume = 0;
				rpmLow.volume = 0;
				rpmMid.volume = 0;
				rpmHigh.volume = 1;
			}
			
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void SetRPM(EngineStatus status)
	{
		timePassed += Time.deltaTime;
		rpm = Mathf.Lerp (rpm, Mathf.Abs (status.rpm), (timePassed) / 500);
		rpm = rpm < 500 ? 500 : rpm;
		throttleDown = status.isThrottleDown;
	}
}
