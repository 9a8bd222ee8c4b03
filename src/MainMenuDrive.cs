/*
 * Spawns the selected vehicle model from Resources under vehicleHolder, rotated 180 degrees about
 * Y. It joins the vehicle to the holder's rigidbody and adds AutoDrive so it drives by itself in
 * the menu.
 */
using UnityEngine;

public class MainMenuDrive : MonoBehaviour {
	
	public GameObject vehicleHolder;
	
	void Start() {
		SpawnVehicle();
	}
	
	void SpawnVehicle() {
		// Destroy any existing Vehicles (could have been spawned in gameplay)
		Destroy (VehicleManager.CurrentVehicle);
		
		VehicleManager.CurrentVehicle = Instantiate(
			Resources.Load("Models/" + VehicleManager.SelectedVehicle),
			vehicleHolder.transform.position,
			Quaternion.Euler(0, 180, 0)
		) as GameObject;
		
		VehicleManager.CurrentVehicle.transform.parent = vehicleHolder.transform;
		VehicleManager.CurrentVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
		
		VehicleManager.CurrentVehicle.AddComponent<AutoDrive>();
	}
}
