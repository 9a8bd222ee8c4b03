/*
 * Lets the player tune front and rear suspension stiffness and dampening for the current level,
 * track and vehicle. The controls are four sliders, two lock checkboxes and percentage labels. On
 * enable it spawns a vehicle-select prefab and loads the saved tuning into the sliders; in Time
 * Trials menus it reloads the tuning whenever next or previous is pressed. Each frame, Update
 * keeps locked pairs equal, maps the slider positions onto the vehicle's min–max range and writes
 * the results to every suspension joint through VehicleManager.front and rear. On disable it saves
 * those shared values as totals and destroys the prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tuning : MonoBehaviour
{
    public UISlider stiffnessFront;
    public UISlider stiffnessRear;
    public UISlider dampeningFront;
    public UISlider dampeningRear;

    public UICheckbox stiffnessLock;
    public UICheckbox dampeningLock;

    public UILabel stiffnessFrontLabel;
    public UILabel stiffnessRearLabel;
    public UILabel dampeningFrontLabel;
    public UILabel dampeningRearLabel;

    PlayerCar1 currentSetup;

    TuningValues tuning;

    List<GameObject> frontSusp;
    List<GameObject> rearSusp;

    public GetButtonPress next;
	public GetButtonPress previous;
	public bool isGameplay = false;
    
    /// <summary>
    /// These hold last frame's slider values, which Update uses to tell which slider of a locked
    /// pair the player moved.
    /// </summary>
    float previousStiffnessFront = 0f;
    float previousStiffnessRear = 0f;
    float previousDampeningFront = 0f;
    float previousDampeningRear = 0f;
    
    /// <summary>
    /// Angular Z limits get the per-joint share times these factors, and linear limits get the
    /// plain share. TruckView reads the same static values.
    /// </summary>
    public static float dampeningMultiplier = 1.33f;
    public static float stiffnessMultiplier = 2f;

    public GameObject vehicleSelect;
    
    
    void OnEnable()
    {
    	vehicleSelect = Instantiate(Resources.Load("Vehicle Select")) as GameObject;
    	vehicleSelect.transform.parent = transform.parent;
    	vehicleSelect.transform.localScale = Vector3.one;
    	
        currentSetup = VehicleManager.CurrentVehicle.GetComponent<PlayerCar1>();
        frontSusp = currentSetup.frontSusp;
        rearSusp = currentSetup.rearSusp;
        
        // Called with null because no button sent it; the sender argument is not read.
        GetCurrentTruckAndTrackTune(null);
		
        // Handlers are added only in Time Trials, outside gameplay, and when next is assigned.
        // OnDisable repeats this test before it removes them.
        if(GameManager.SelectedGameMode == GameModes.TimeTrials && !isGameplay && next != null)
		{
	        next.OnPressed += GetCurrentTruckAndTrackTune;
    	    previous.OnPressed += GetCurrentTruckAndTrackTune;
		}
    }
    
    void OnDisable()
    {
       if(GameManager.SelectedGameMode == GameModes.TimeTrials && !isGameplay && next != null)
	   {
	   		next.OnPressed -= GetCurrentTruckAndTrackTune;
        	previous.OnPressed -= GetCurrentTruckAndTrackTune;
	   }
       
        // Refreshes the suspension lists from the current vehicle when there is one, so the joint
        // counts used in the save match that vehicle.
        if (VehicleManager.CurrentVehicle)
        {
            currentSetup = VehicleManager.CurrentVehicle.GetComponent<PlayerCar1>();
            frontSusp = currentSetup.frontSusp;
            rearSusp = currentSetup.rearSusp;
        }
        
        stiffnessLock.isChecked = false;
        dampeningLock.isChecked = false;
        Destroy(vehicleSelect);
        
        // Stores totals. The shared limits hold each joint's plain share, so multiplying by the
        // joint count undoes Update's division; for example, 100 per joint over 4 front joints
        // saves 400.
        SaveManager.SetTuning(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle, VehicleManager.front.spring * frontSusp.Count, VehicleManager.front.damper * frontSusp.Count, VehicleManager.rear.spring * rearSusp.Count, VehicleManager.rear.damper * rearSusp.Count);
    }
    
    /// <summary>
    /// Turns saved totals into slider positions with (value − min) / (max − min). For example, min
    /// 100, front max 500 and a saved 300 give a front slider of 0.5. Stiffness has one minimum
    /// with separate front and rear maxima, while dampening uses one range for both.
    /// </summary>
    void GetCurrentTruckAndTrackTune(GameObject sender)
    {
        currentSetup = VehicleManager.CurrentVehicle.GetComponent<PlayerCar1>();
        tuning = SaveManager.GetTuning(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle);
         
        float stiffF = currentSetup.maxStiffnessFront - currentSetup.minStiffness;
        float stiffR = currentSetup.maxStiffnessRear - currentSetup.minStiffness;
        float damp = currentSetup.maxDampening - currentSetup.minDampening;

        stiffnessFront.sliderValue = (tuning.frontStiffness - currentSetup.minStiffness) / stiffF;
        stiffnessRear.sliderValue = (tuning.rearStiffness - currentSetup.minStiffness) / stiffR;
        dampeningFront.sliderValue = (tuning.frontDampening - currentSetup.minDampening) / damp;
        dampeningRear.sliderValue = (tuning.rearDampening - currentSetup.minDampening) / damp;  
    }

    void Update()
    {
        //Update Sliders in Linked mode e.g. Fix Bugout
        if(stiffnessLock.isChecked)
        { 
            // If both sliders changed in the same frame, the front one wins. The previous values
            // are recorded after syncing, so the copied value does not count as a move in the next
            // frame.
            if(previousStiffnessFront!=stiffnessFront.sliderValue)
            {
                stiffnessRear.sliderValue = stiffnessFront.sliderValue;
            }
            else if(previousStiffnessRear!=stiffnessRear.sliderValue)
            {
                stiffnessFront.sliderValue = stiffnessRear.sliderValue;
            }
        }

        if (dampeningLock.isChecked)
        {
            if(previousDampeningFront!=dampeningFront.sliderValue)
            {
                dampeningRear.sliderValue = dampeningFront.sliderValue;
            }
            else if(previousDampeningRear!=dampeningRear.sliderValue)
            {
                dampeningFront.sliderValue = dampeningRear.sliderValue;
            }
        }
        
        previousStiffnessFront = stiffnessFront.sliderValue;
        previousStiffnessRear = stiffnessRear.sliderValue;
        previousDampeningFront = dampeningFront.sliderValue;
        previousDampeningRear = dampeningRear.sliderValue;

        currentSetup = VehicleManager.CurrentVehicle.GetComponent<PlayerCar1>();

        float stiffF = currentSetup.maxStiffnessFront - currentSetup.minStiffness;
        float stiffR = currentSetup.maxStiffnessRear - currentSetup.minStiffness;
        float damp = currentSetup.maxDampening - currentSetup.minDampening;

        // The reverse of GetCurrentTruckAndTrackTune's mapping: a slider at 0.5 with min 100 and
        // max 500 gives 300.
        float sf = stiffnessFront.sliderValue * stiffF + currentSetup.minStiffness;
        float sr = stiffnessRear.sliderValue * stiffR + currentSetup.minStiffness;
        float df = dampeningFront.sliderValue * damp + currentSetup.minDampening;
        float dr = dampeningRear.sliderValue * damp + currentSetup.minDampening;

        // Shows the percent of the maximum, not of the range, truncated to an int. For example,
        // 300 of 500 shows 60%, and a slider at 0 with min 100 shows 20%, not 0%.
        stiffnessFrontLabel.text = ((int)(sf / currentSetup.maxStiffnessFront * 100)).ToString() + "%";
        stiffnessRearLabel.text = ((int)(sr / currentSetup.maxStiffnessRear * 100)).ToString() + "%";
        dampeningFrontLabel.text = ((int)(df / currentSetup.maxDampening * 100)).ToString() + "%";
        dampeningRearLabel.text = ((int)(dr / currentSetup.maxDampening * 100)).ToString() + "%";

        frontSusp = currentSetup.frontSusp;
        rearSusp = currentSetup.rearSusp;
        // Every frame, each front joint gets an equal share of sf. With sf 300 over 3 joints, the
        // angular Z spring is 200 (×2) and the linear spring is 100; dampers work the same way
        // with 1.33. VehicleManager.front is left holding the plain share, which OnDisable saves.
        for (int i = 0; i < frontSusp.Count; i++)
        {
            VehicleManager.front.spring = sf / frontSusp.Count * stiffnessMultiplier;
            VehicleManager.front.damper = df / frontSusp.Count * dampeningMultiplier;
            ConfigurableJoint joint = frontSusp[i].GetComponent<ConfigurableJoint>();
            joint.angularZLimit = VehicleManager.front;

            VehicleManager.front.spring = sf / frontSusp.Count;
            VehicleManager.front.damper = df / frontSusp.Count;
            joint.linearLimit = VehicleManager.front;
        }
        for (int i = 0; i < rearSusp.Count; i++)
        {
            VehicleManager.rear.spring = sr / rearSusp.Count * stiffnessMultiplier;
            VehicleManager.rear.damper = dr / rearSusp.Count * dampeningMultiplier;
            ConfigurableJoint joint = rearSusp[i].GetComponent<ConfigurableJoint>();
            joint.angularZLimit = VehicleManager.rear;

            VehicleManager.rear.spring = sr / rearSusp.Count;
            VehicleManager.rear.damper = dr / rearSusp.Count;
            joint.linearLimit = VehicleManager.rear;
        }
    }

    /// <summary>
    /// These copy a value onto the paired slider only while that pair's lock is checked. Update
    /// does the same pairing each frame by comparing against the previous values.
    /// </summary>
    void AdjustStiffnessRear(float val)
    {
        if (stiffnessLock.isChecked) stiffnessFront.sliderValue = val;
    }
    void AdjustStiffnessFront(float val)
    {
        if (stiffnessLock.isChecked) stiffnessRear.sliderValue = val;
    }

    void AdjustDampeningRear(float val)
    {
        if (dampeningLock.isChecked) dampeningFront.sliderValue = val;
    }
    void AdjustDampeningFront(float val)
    {
        if (dampeningLock.isChecked) dampeningRear.sliderValue = val;
    }

    /// <summary>
    /// When a lock is turned on, the front slider takes the rear value so the pair starts equal.
    /// </summary>
    void StiffnessChecked(bool state)
    {
        if(state) stiffnessFront.sliderValue = stiffnessRear.sliderValue;    
    }
    void DampeningChecked(bool state)
    {
        if(state) dampeningFront.sliderValue = dampeningRear.sliderValue;
    }
}
