/*
 * Runs the tutorial's driving rules. EventManager's tutorial event sets the phase. Each frame, the
 * throttle slider is capped, and while a brake amount is set the vehicle gets reverse throttle and
 * the brake slider is held. In phase 1, pressing repair releases the brake and raises the throttle
 * cap to 0.7.
 */
using UnityEngine;

public class TutorialTriggerActions : MonoBehaviour
{
	
	int phase = 0;
	
	Controls controls;
    UISlider throttle;
    public GetButtonPress repair;
	
	float throttleAmount = .55f;
	float brakeAmount = 0f;
    
	// Use this for initialization
	void Start () 
	{
		controls = gameObject.GetComponent<Controls>();
	}
    
    void OnEnable()
    {
        repair.OnPressed += RepairPressed;
		
		EventManager.OnTutorial += Phase;
    }
    void OnDisable()
    {
        repair.OnPressed -= RepairPressed;
		EventManager.OnTutorial -= Phase;
    }
	
	void Update()
	{
		// This caps the throttle rather than setting it: 0.9 under the default 0.55 cap drops to
		// 0.55, and a zero throttle is left alone.
		if(controls.Throttle.sliderValue>0) controls.Throttle.sliderValue = Mathf.Min(controls.Throttle.sliderValue, throttleAmount);
		
		if(brakeAmount>0)
		{	
			// A full brake of 1 gives an input throttle of −200.
			VehicleManager.CurrentVehicle.GetComponent<PlayerCar1>().inputThrottle1 = brakeAmount * -200;
			controls.Brake.sliderValue = brakeAmount;
		}
	}
	
	void Phase(int number)
	{
		phase = number;
		switch (number)
		{
			case 1:
				throttleAmount = 0;
				brakeAmount = 1f;
				VehicleManager.CurrentVehicle.GetComponent<PlayerCar1>().blockThrottle = true;
				break;
			case 2:
				// Phase 2 rotates the vehicle by 10 about its local right axis and raises the
				// throttle cap to 1.
				VehicleManager.CurrentVehicle.transform.RotateAroundLocal(Vector3.right, 10f);
				throttleAmount = 1f;
				break;
			case 3:
				throttleAmount = .8f;	
				break;
			case 4:
				
				break;
			case 5:
				
				break;
		}
	}
	
	void RepairPressed(GameObject sender)
	{
		if(phase==1)
		{
			VehicleManager.CurrentVehicle.GetComponent<PlayerCar1>().blockThrottle = false;
			
			throttleAmount = .7f;
			brakeAmount = 0;
			
			controls.Brake.sliderValue = brakeAmount;
		}
	}
}
