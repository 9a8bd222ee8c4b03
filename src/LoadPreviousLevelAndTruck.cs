/*
 * On start, copies the saved last-played series, track, vehicle and skin into the static
 * selections held by GameManager and VehicleManager.
 */
using UnityEngine;

public class LoadPreviousLevelAndTruck : MonoBehaviour {
	void Start () {
		LastLevelAndTruckPlayedValues lastLevelAndTruckPlayed = SaveManager.GetLastLevelAndTruckPlayed();
		
		GameManager.SelectedLevel = lastLevelAndTruckPlayed.level;
		GameManager.SelectedTrack = lastLevelAndTruckPlayed.race;
		
		VehicleManager.SelectedVehicle = lastLevelAndTruckPlayed.vehicle;
		VehicleManager.SelectedSkin = lastLevelAndTruckPlayed.skinIndex;
	}
}
