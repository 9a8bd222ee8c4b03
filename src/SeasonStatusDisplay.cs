/*
 * Shows career progress for the current season and spawns a matching demo vehicle. On enable it
 * loads career progress and shows only the active season's panel. It then converts the next race's
 * name into a series and track in GameManager and shades each race entry as done, next or not yet
 * reached. The vehicle type follows the season, and the spawned vehicle's suspension comes from
 * the saved tuning for that series, track and vehicle before the engine-start event fires.
 */
using UnityEngine;
using System.Collections.Generic;

public class SeasonStatusDisplay : MonoBehaviour {
	
	public GameObject season1Panel;
	public GameObject season2Panel;
	public GameObject season3Panel;
	
	public List<CareerRace> season1 = new List<CareerRace>();
	public List<CareerRace> season2 = new List<CareerRace>();
	public List<CareerRace> season3 = new List<CareerRace>();
	
	public Color offNote;
	public Color onNote;
	public Color offText;
	public Color onText;
	
	public Transform circle;
	public AutoTrack autoTrack;
	
	public GameObject vehicleHolder;
	
	List<UIWidget> races = new List<UIWidget>();
	
	/// <summary>
	/// Replaces any existing vehicle with the selected model under vehicleHolder, joins it to the
	/// holder's rigidbody, and adds AutoDrive.
	/// </summary>
	void SpawnVehicle() {
		Destroy(VehicleManager.CurrentVehicle);
		
		// The lift is relative, so each call raises the holder one more unit.
		vehicleHolder.transform.position = new Vector3(
			vehicleHolder.transform.position.x,
			vehicleHolder.transform.position.y + 1,
			vehicleHolder.transform.position.z
		);
		
		// Instantiate the new Vehicle
		VehicleManager.CurrentVehicle = Instantiate(
			Resources.Load("Models/" + VehicleManager.SelectedVehicle),
			vehicleHolder.transform.position,
			Quaternion.Euler(0, 180, 0)
		) as GameObject;
		
		VehicleManager.CurrentVehicle.transform.parent = vehicleHolder.transform;
		VehicleManager.CurrentVehicle.GetComponent<ConfigurableJoint>().connectedBody = vehicleHolder.rigidbody;
		
		VehicleManager.CurrentVehicle.AddComponent<AutoDrive>();
		
		// Build Suspension, etc
		PlayerCar1 playerCar = VehicleManager.CurrentVehicle.GetComponent<PlayerCar1>();
		TuningValues tuningSet = SaveManager.GetTuning(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle);
		List<GameObject> frontSusp = playerCar.frontSusp;
		List<GameObject> rearSusp = playerCar.rearSusp;
		
		// Each total stiffness and damping value is split evenly over the joint count. The angular
		// Z limit gets the split value times the tuning multiplier, and the linear limit gets the
		// split value alone. For example, a front stiffness of 100 over 2 joints gives 50 for the
		// linear limit and 50 times stiffnessMultiplier for the angular one. An empty list skips
		// the loop, so Count is never zero in the division.
		foreach(GameObject suspension in frontSusp) {
			VehicleManager.front.spring = tuningSet.frontStiffness / frontSusp.Count * Tuning.stiffnessMultiplier;
			VehicleManager.front.damper = tuningSet.frontDampening / frontSusp.Count * Tuning.dampeningMultiplier;
			
			ConfigurableJoint joint = suspension.GetComponent<ConfigurableJoint>();
			
			joint.angularZLimit = VehicleManager.front;
			VehicleManager.front.spring = tuningSet.frontStiffness / frontSusp.Count;
			VehicleManager.front.damper = tuningSet.frontDampening / frontSusp.Count;

			joint.linearLimit = VehicleManager.front;
		}
		
		// Rear joints use the same split, taking the rear tuning values.
		foreach(GameObject suspension in rearSusp) {
			VehicleManager.rear.spring = tuningSet.rearStiffness / rearSusp.Count * Tuning.stiffnessMultiplier;
			VehicleManager.rear.damper = tuningSet.rearDampening / rearSusp.Count * Tuning.dampeningMultiplier;

			ConfigurableJoint joint = suspension.GetComponent<ConfigurableJoint>();
			
			joint.angularZLimit = VehicleManager.rear;
			VehicleManager.rear.spring = tuningSet.rearStiffness / rearSusp.Count;
			VehicleManager.rear.damper = tuningSet.rearDampening / rearSusp.Count;

			joint.linearLimit = VehicleManager.rear;
		}
		
		EventManager.FireEngineStart();
	}
	
	/// <summary>
	/// SetTrackToSpawn must write GameManager's series and track before autoTrack and SpawnVehicle
	/// read them, and SelectedVehicle is set before SpawnVehicle loads the model and its tuning.
	/// </summary>
	void ShowCareerStatus() {
		
		NGUITools.SetActive(season1Panel, false);
		NGUITools.SetActive(season2Panel, false);
		NGUITools.SetActive(season3Panel, false);
		
		switch(CareerManager.CareerProgress) {
			case Season.Season_1:
				// The progress enum's numeric value is used as the 1-based position of the next
				// race in the season list.
				int season1NextRaceIndex = (int)CareerManager.Season1Progress;
				SetTrackToSpawn(CareerManager.Season1Progress.ToString());
				ShowSeasonStatus(season1, season1NextRaceIndex);
				NGUITools.SetActive(season1Panel, true);
				VehicleManager.SelectedVehicle = Vehicles.Stock;
				break;
				
			case Season.Season_2:
				int season2NextRaceIndex = (int)CareerManager.Season2Progress;
				SetTrackToSpawn(CareerManager.Season2Progress.ToString());
				ShowSeasonStatus(season2, season2NextRaceIndex);
				NGUITools.SetActive(season2Panel, true);
				VehicleManager.SelectedVehicle = Vehicles.Modified;
				break;
				
			case Season.Season_3:
				int season3NextRaceIndex = (int)CareerManager.Season3Progress;
				SetTrackToSpawn(CareerManager.Season3Progress.ToString());
				ShowSeasonStatus(season3, season3NextRaceIndex);
				NGUITools.SetActive(season3Panel, true);
				VehicleManager.SelectedVehicle = Vehicles.Unlimited;
				break;
		}
		
		autoTrack.ChangeSeries(GameManager.SelectedLevel);
		SpawnVehicle();
	}
	
	/// <summary>
	/// Entries before nextRaceIndex are marked complete and lit. The entry at that position is lit
	/// without a sticker and gets the circle, and later entries are dimmed. With nextRaceIndex 3,
	/// entries 1 and 2 are complete, entry 3 is current, and the rest are off. Labels take the text
	/// colours and other widgets the note colours. A value of 0 or less dims every entry and leaves
	/// the circle where it was.
	/// </summary>
	void ShowSeasonStatus(List<CareerRace> seasonRaces, int nextRaceIndex) {
		int i = 0;
		
		foreach(CareerRace race in seasonRaces) {
			if(i + 1 < nextRaceIndex) {
				race.completionSticker.gameObject.SetActive(true);
				
				foreach(UIWidget widget in race.thingsToShade) {
					if(widget.gameObject.GetComponent<UILabel>()) {
						widget.color = onText;
					}else {
						widget.color = onNote;
					}
				}
				
			}else if(i + 1 == nextRaceIndex) {
				race.completionSticker.gameObject.SetActive(false);
				
				foreach(UIWidget widget in race.thingsToShade) {
					if(widget.gameObject.GetComponent<UILabel>()) {
						widget.color = onText;
					}else {
						widget.color = onNote;
					}
				}
				
				circle.position = race.transform.position;
						
			}else {
				race.completionSticker.gameObject.SetActive(false);
				
				foreach(UIWidget widget in race.thingsToShade) {
					if(widget.gameObject.GetComponent<UILabel>()) {
						widget.color = offText;
					}else {
						widget.color = offNote;
					}
				}
			}
			
			i++;
		}
	}
	
	/// <summary>
	/// Parses a race name by splitting on underscores. The first part picks the series, and for the
	/// first three cases the last part is parsed as the track number, so Stampede_1 gives Stampede,
	/// track 1. For those cases the last part must be numeric or int.Parse throws.
	/// </summary>
	void SetTrackToSpawn(string nextRaceName) {
		switch(CareerManager.CareerProgress) {
			case Season.Season_1:
				int season1NextRaceIndex = (int)CareerManager.Season1Progress;
				break;
			
			case Season.Season_2:
				int season2NextRaceIndex = (int)CareerManager.Season2Progress;
				break;
			
			case Season.Season_3:
				int season3NextRaceIndex = (int)CareerManager.Season3Progress;
				break;
		}
		
		string[] split = nextRaceName.Split('_');
		string race = split[0];
		
		switch(race) {
			case "Stampede":
				GameManager.SelectedLevel = Levels.Stampede;
				GameManager.SelectedTrack = int.Parse(split[split.Length - 1]);
				break;
				
			case "Badlands":
				GameManager.SelectedLevel = Levels.Badlands;
				GameManager.SelectedTrack = int.Parse(split[split.Length - 1]);
				break;
				
			// Names starting with King map to the England series.
			case "King":
				GameManager.SelectedLevel = Levels.England;
				GameManager.SelectedTrack = int.Parse(split[split.Length - 1]);
				break;
				
			// Any other first word is treated as a KOH race, with a fixed track: Outer is 4,
			// Wrecking is 5 and Backdoor is 6. An unlisted word leaves the track unchanged.
			default:
				GameManager.SelectedLevel = Levels.KOH;
				
				switch (split[0]) {
					case "Outer":
						GameManager.SelectedTrack = 4;
						break;
						
					case "Wrecking":
						GameManager.SelectedTrack = 5;
						break;
						
					case "Backdoor":
						GameManager.SelectedTrack = 6;
						break;
				}
				break;
		}
	}
	
	/// <summary>
	/// Progress is reloaded on every enable, so the display follows the latest saved career state.
	/// </summary>
	void OnEnable () {
		CareerManager.LoadLocalCareerProgress();
		ShowCareerStatus();
	}
}
