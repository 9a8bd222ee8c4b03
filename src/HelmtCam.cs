/*
 * When helmet mode is On at enable, switches to the helmet camera after 2 s and stiffens this
 * object's ConfigurableJoint. The finish event or destruction switches back. mainCam is filled
 * only by Delay, so switching back before the delay ends only hides the helmet camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HelmtCam: MonoBehaviour {
	
	public Camera helmetCam;
	private GameObject mainCam;
	
	private ConfigurableJoint joint;
	
	void OnEnable()
	{
		EventManager.OnFinished += SwitchCamerasBack;
		
		if(GameManager.HelmetMode == OptionsOnOff.On)
		{
			StartCoroutine(Delay());
		}
	}
	
	void OnStart()
	{
	}
	
	void OnDisable()
	{
		EventManager.OnFinished -= SwitchCamerasBack;
	}
	
	void OnDestroy()
	{
		SwitchCamerasBack();
	}
	
	void SwitchCamerasBack()
	{
		if(helmetCam)
		{
			helmetCam.gameObject.SetActive(false);
		}
		
		if(mainCam)
		{
			mainCam.gameObject.SetActive(true);
		}
	}
	
	IEnumerator Delay()
	{
		yield return new WaitForSeconds(2);
		
		if(helmetCam)
		{
			helmetCam.gameObject.SetActive(true);
		}
		
		// The lookup runs before deactivation because a tag search only finds active objects. The
		// reference is kept so SwitchCamerasBack can re-enable it.
		mainCam = GameObject.FindGameObjectWithTag("MainCamera");
		
		if(mainCam)
		{
			mainCam.SetActive(false);
		}
		
		
		joint = gameObject.GetComponent<ConfigurableJoint>();
		
		SoftJointLimit lowAngularXLimit = new SoftJointLimit();
		// Zero limits with springs pull X and Y rotation back toward rest; Y gets the weaker
		// spring (10 against 25).
		lowAngularXLimit.limit = 0;
		lowAngularXLimit.bounciness = 0 ;
		lowAngularXLimit.spring = 25;
		lowAngularXLimit.damper = 0.2f;
		
		joint.lowAngularXLimit = lowAngularXLimit;
		
		SoftJointLimit highAngularXLimit = new SoftJointLimit();
		highAngularXLimit.limit = 0;
		highAngularXLimit.bounciness = 0 ;
		highAngularXLimit.spring = 25;
		highAngularXLimit.damper = 0.2f;
		
		joint.highAngularXLimit = highAngularXLimit;
		
		SoftJointLimit angularYLimit = new SoftJointLimit();
		angularYLimit.limit = 0;
		angularYLimit.bounciness = 0 ;
		angularYLimit.spring = 10;
		angularYLimit.damper = 0.2f;
		
		joint.angularYLimit = angularYLimit;
	}
}
