/*
 * Runs the vehicle selection menu. Next and previous button presses step through the Vehicles enum
 * with wrap-around, replace the displayed model, and refresh the locked-message UI from
 * PlayerPrefs unlock flags. VehicleManager.SelectedVehicle and CurrentVehicle hold the shared
 * state. On disable, a still-locked choice falls back to Stock, and the Stock model is spawned.
 */
using UnityEngine;

public class VehicleSelect : MonoBehaviour 
{
#region Variables and Struct
	public GetButtonPress next;
	public GetButtonPress previous;
	
	public GameObject vehicleHolder;
	private int selectedIndex = 0;
	GameObject selectedVehicle;
	
	public GameObject lockedMessageModified;
	public GameObject lockedMessageUnlimited;
	public GameObject lockedMessageRockBuggy;
	public GameObject lockedMessageSXS2;
	public GameObject lockedMessageSXS4;
	
	public GameObject nextButtonForLock;
#endregion
	
#region Enable & Disable
	void OnEnable()
	{
		next.OnPressed += NextVehicle;
		previous.OnPressed += PreviousVehicle;
		// Resynchronises the local index with the shared selection, which may have changed while
		// this page was disabled.
		selectedIndex = (int)VehicleManager.SelectedVehicle;
		CheckIfUnlocked();
	}
	
	void OnDisable()
	{
		next.OnPressed -= NextVehicle;
		previous.OnPressed -= PreviousVehicle;
		
		//set to stock if they leave this page without unlocking
		if(!CheckIfUnlocked())
		{
			VehicleManager.SelectedVehicle = Vehicles.Stock;
			
			SpawnVehicle();
			CheckIfUnlocked();
		}
	}
#endregion
	
#region Custom Methods
	private void SpawnVehicle()
	{
		//remove old one and insert new one
		Destroy(VehicleManager.CurrentVehicle);
		if(vehicleHolder)
		{
			vehicleHolder.transform.position = new Vector3(vehicleHolder.transform.position.x,
															vehicleHolder.transform.position.y + 2,
															vehicleHolder.transform.position.z);
			
			VehicleManager.CurrentVehicle =  Instantiate(Resources.Load("Models/" + VehicleManager.SelectedVehicle.ToString()),
									   									vehicleHolder.transform.position,
									   									Quaternion.Euler(0,180,0)) as GameObject;
			VehicleManager.CurrentVehicle.transform.parent = vehicleHolder.transform;
			// The prefab loaded from Resources/Models/ under the vehicle's enum name must have a
			// ConfigurableJoint. The joint is connected to the holder's rigidbody so the model is
			// physically attached to the holder.
			VehicleManager.CurrentVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
			
			VehicleManager.CurrentVehicle.AddComponent<AutoDrive>();
			EventManager.FireEngineStart();
		}
	}
	
	private void NextVehicle(GameObject sender)
	{
		VehicleManager.SelectedVehicle = ChangeSelectedVehicle(1);
		SpawnVehicle();
		CheckIfUnlocked();
	}
	
	private void PreviousVehicle(GameObject sender)
	{
		VehicleManager.SelectedVehicle = ChangeSelectedVehicle(-1);
		SpawnVehicle();
		CheckIfUnlocked();
	}
	
	private Vehicles ChangeSelectedVehicle(int direction)
	{
		// Relies on Vehicles values running from 0 to N-1. For example, with 6 names, index 0 with
		// direction -1 becomes -1 and wraps to 5, and index 5 with +1 becomes 6 and wraps to 0.
		selectedIndex += direction;
		
		if(selectedIndex < 0)
		{
			selectedIndex = System.Enum.GetNames(typeof(Vehicles)).Length - 1;
		}
		else if(selectedIndex > System.Enum.GetNames(typeof(Vehicles)).Length - 1)
		{
			selectedIndex = 0;
		}
		return (Vehicles)selectedIndex;
	}
	
	private bool CheckIfUnlocked()
	{
		// All lock messages are hidden and the next button is shown first, so only the branch for
		// the current vehicle can change them. Stock never shows a message.
		lockedMessageModified.SetActive(false);
		lockedMessageUnlimited.SetActive(false);
		lockedMessageRockBuggy.SetActive(false);
		lockedMessageSXS2.SetActive(false);
		lockedMessageSXS4.SetActive(false);
		
		nextButtonForLock.SetActive(true);
		
		bool isUnlocked = false;
		switch(VehicleManager.SelectedVehicle)
		{
			case Vehicles.Stock:
				isUnlocked = true;
			break;
			
			case Vehicles.Modified:
				// PlayerPrefs.GetInt returns 0 for a missing key, so a vehicle counts as locked
				// until its flag is written with a nonzero value.
				isUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("ModifiedUnlock"));
				lockedMessageModified.SetActive(!isUnlocked);
				nextButtonForLock.SetActive(isUnlocked);
				break;
			
			case Vehicles.Unlimited:
				isUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("UnlimitedUnlock"));
				lockedMessageUnlimited.SetActive(!isUnlocked);
				nextButtonForLock.SetActive(isUnlocked);
				break;
			
			case Vehicles.Rock_Buggy:
				isUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("RockBuggyUnlock"));
				lockedMessageRockBuggy.SetActive(!isUnlocked);
				nextButtonForLock.SetActive(isUnlocked);
				break;
			
			case Vehicles.Side_X_Side_2:
				isUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("SXS2Unlock"));
				lockedMessageSXS2.SetActive(!isUnlocked);
				nextButtonForLock.SetActive(isUnlocked);
				break;
			
			case Vehicles.Side_X_Side_4:
				isUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("SXS4Unlock"));
				lockedMessageSXS4.SetActive(!isUnlocked);
				nextButtonForLock.SetActive(isUnlocked);
				break;
		}
		return isUnlocked;
	}
	
	private bool ConvertFromIntToBool(int number)
	{
		bool result = false;
		if(number == 0)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}
#endregion
}
