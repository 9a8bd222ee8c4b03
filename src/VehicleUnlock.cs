/*
 * Shows the vehicle reward for the current career season. Start records the unlocked vehicle in
 * VehicleManager, activates the scene objects listed for it, and spawns its model on the holder.
 * The final PlayerPrefs.Save writes any pending preference changes to disk.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehicleUnlock : MonoBehaviour 
{
	public List<GameObject> modified;
	public List<GameObject> unlimited;
	public List<GameObject> rockBuggy;
	public List<GameObject> sxs2;
	public List<GameObject> sxs4;
	
	public GameObject vehicleHolder;
	GameObject activeVehicle;	
	
	void Start () 
	{
		// Season_1 grants Rock_Buggy, Season_2 grants Modified and Season_3 grants Unlimited. Any
		// other value leaves VehicleManager.UnlockedVehicle as it was, so the next switch shows
		// whatever was stored before.
		switch(CareerManager.CareerProgress)
		{
			case Season.Season_1:
				VehicleManager.UnlockedVehicle = Vehicles.Rock_Buggy;
				VehicleManager.UnlockTruck(Vehicles.Rock_Buggy);
				break;
			case Season.Season_2:
				VehicleManager.UnlockedVehicle = Vehicles.Modified;
				VehicleManager.UnlockTruck(Vehicles.Modified);
				break;
			case Season.Season_3:
				VehicleManager.UnlockedVehicle = Vehicles.Unlimited;
				VehicleManager.UnlockTruck(Vehicles.Unlimited);
				break;
		}
		
		// The switch above never sets Side_X_Side_2 or Side_X_Side_4, so their cases run only when
		// UnlockedVehicle already held them.
		switch(VehicleManager.UnlockedVehicle)
		{
			case Vehicles.Modified:
				// Only the parts in the list for this vehicle are activated; parts in the other
				// lists keep their current active state.
				foreach(GameObject part in modified)
				{
					part.SetActive(true);
				}
				
				activeVehicle =  Instantiate(Resources.Load("Models/" + Vehicles.Modified.ToString()),
									   									vehicleHolder.transform.position,
									   									Quaternion.Euler(0,180,0)) as GameObject;
				// The model is rotated 180 degrees about Y, as in the menu, and its prefab must
				// have a ConfigurableJoint, which is connected to the holder's rigidbody before
				// the model is parented.
				activeVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
				activeVehicle.transform.parent = vehicleHolder.transform;
				break;
			case Vehicles.Unlimited:
				foreach(GameObject part in unlimited)
				{
					part.SetActive(true);
				}
				
				activeVehicle =  Instantiate(Resources.Load("Models/" + Vehicles.Unlimited.ToString()),
									   									vehicleHolder.transform.position,
									   									Quaternion.Euler(0,180,0)) as GameObject;
				activeVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
				activeVehicle.transform.parent = vehicleHolder.transform;
				break;
			case Vehicles.Rock_Buggy:
				foreach(GameObject part in rockBuggy)
				{
					part.SetActive(true);
				}
				
				activeVehicle =  Instantiate(Resources.Load("Models/" + Vehicles.Rock_Buggy.ToString()),
									   									vehicleHolder.transform.position,
									   									Quaternion.Euler(0,180,0)) as GameObject;
				activeVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
				activeVehicle.transform.parent = vehicleHolder.transform;
				break;
			case Vehicles.Side_X_Side_2:
				foreach(GameObject part in sxs2)
				{
					part.SetActive(true);
				}
				
				activeVehicle =  Instantiate(Resources.Load("Models/" + Vehicles.Side_X_Side_2.ToString()),
									   									vehicleHolder.transform.position,
									   									Quaternion.Euler(0,180,0)) as GameObject;
				activeVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
				activeVehicle.transform.parent = vehicleHolder.transform;
				break;
			case Vehicles.Side_X_Side_4:
				foreach(GameObject part in sxs4)
				{
					part.SetActive(true);
				}
				
				activeVehicle =  Instantiate(Resources.Load("Models/" + Vehicles.Side_X_Side_4.ToString()),
									   									vehicleHolder.transform.position,
									   									Quaternion.Euler(0,180,0)) as GameObject;
				activeVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
				activeVehicle.transform.parent = vehicleHolder.transform;
				break;
		}
		
		PlayerPrefs.Save();
	}
}
