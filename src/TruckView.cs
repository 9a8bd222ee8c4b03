/*
 * Spawns the selected vehicle under vehicleHolder and joins it to the holder's rigidbody. It then
 * adds AutoDrive, applies the saved suspension tuning to every suspension joint and fires the
 * engine-start event. The view field decides what enabling does. Enable turns on the auto track
 * and truck camera, and the GUI camera clears depth only. Disable respawns the vehicle, turns both
 * off, and the GUI camera clears to a solid colour.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TruckView : MonoBehaviour
{
    public Camera truckCamera;
    public Camera guiCamera;
    public GameObject autoTrack;
    public GameObject vehicleHolder;

    public enum View
    {
        Enable,
        Disable
    }
    public View view;
    
    
    void Start()
    {
        SpawnVehicle();
    }
    
    IEnumerator DelayConstraint()
    {
        yield return new WaitForSeconds(.05f);
        VehicleManager.CurrentVehicle.rigidbody.isKinematic = false;
    }

    void SpawnVehicle()
    {
        // The previous vehicle is destroyed before the new one takes its place in
        // VehicleManager.CurrentVehicle.
        Destroy(VehicleManager.CurrentVehicle);
        // The prefab is loaded from Resources/Models by the selected vehicle's name and turned 180
        // degrees about Y.
        VehicleManager.CurrentVehicle = Instantiate(Resources.Load("Models/" + VehicleManager.SelectedVehicle.ToString()), vehicleHolder.transform.position, Quaternion.Euler(0, 180, 0)) as GameObject;
        VehicleManager.CurrentVehicle.transform.parent = vehicleHolder.transform;
        VehicleManager.CurrentVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
        
        VehicleManager.CurrentVehicle.AddComponent<AutoDrive>();
        
        // adjust tuning;
        PlayerCar1 currentSetup = VehicleManager.CurrentVehicle.GetComponent<PlayerCar1>();
        // Saved values are totals for the front or the rear, and each joint gets an equal share.
        // For example, a front stiffness of 400 over 4 joints gives each joint an angular Z spring
        // of 200 (×2) and a linear spring of 100. Dampers use the 1.33 factor the same way.
        TuningValues tuning = SaveManager.GetTuning(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle);
        
        List<GameObject> fSusp = currentSetup.frontSusp;
        List<GameObject> rSusp = currentSetup.rearSusp;
        foreach (GameObject go in fSusp)
        {
            // VehicleManager.front is written twice per joint: first the multiplied values for
            // angularZLimit, then the plain share for linearLimit. It ends holding the plain
            // share, which Tuning.OnDisable multiplies back up when saving.
            VehicleManager.front.spring = tuning.frontStiffness / fSusp.Count * Tuning.stiffnessMultiplier;
            VehicleManager.front.damper = tuning.frontDampening / fSusp.Count * Tuning.dampeningMultiplier;
            ConfigurableJoint joint = go.GetComponent<ConfigurableJoint>();
            joint.angularZLimit = VehicleManager.front;

            VehicleManager.front.spring = tuning.frontStiffness / fSusp.Count;
            VehicleManager.front.damper = tuning.frontDampening / fSusp.Count;
            joint.linearLimit = VehicleManager.front;
        }
        foreach (GameObject rgo in rSusp)
        {
            VehicleManager.rear.spring = tuning.rearStiffness / rSusp.Count * Tuning.stiffnessMultiplier;
            VehicleManager.rear.damper = tuning.rearDampening / rSusp.Count * Tuning.dampeningMultiplier;
            ConfigurableJoint joint = rgo.GetComponent<ConfigurableJoint>();
            joint.angularZLimit = VehicleManager.rear;

            VehicleManager.rear.spring = tuning.rearStiffness / rSusp.Count;
            VehicleManager.rear.damper = tuning.rearDampening / rSusp.Count;
            joint.linearLimit = VehicleManager.rear;
        }
        EventManager.FireEngineStart();//fire engine sound
    }  
    
    void OnEnable()
    {
        // The first activation runs OnEnable before Start, so a Disable view spawns the vehicle
        // twice, and the second spawn replaces the first.
        if (view == View.Enable)
        {
            autoTrack.SetActive(true);
            truckCamera.gameObject.SetActive(true);
            guiCamera.clearFlags = CameraClearFlags.Depth;
        }
        if (view == View.Disable)
        {
            SpawnVehicle();
            autoTrack.SetActive(false);
            truckCamera.gameObject.SetActive(false);
            guiCamera.clearFlags = CameraClearFlags.SolidColor;
        }
    }   
}
