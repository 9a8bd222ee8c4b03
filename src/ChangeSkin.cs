/*
 * Cycles paint textures for the selected vehicle. It maps the vehicle to its material and skin
 * list, writes the chosen texture onto that material, and saves the choice along with the last
 * level, track and vehicle. On the main loader it only applies the saved skin and does not listen
 * to the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeSkin : MonoBehaviour
{
	public GetButtonPress next;
	public GetButtonPress previous;
	
	public Material stock;
	public Material modified;
	public Material unlimited;
	public Material rockBuggy;
	public Material sxs2;
	public Material sxs4;
	
	public List<Texture> stockSkins;
	public List<Texture> modifiedSkins;
	public List<Texture> unlimitedSkins;
	public List<Texture> rockBuggySkins;
	public List<Texture> sxs2Skins;
	public List<Texture> sxs4Skins;
	
	public List<Texture> currentSkins;
	public Material currentMaterial;
	private int selectedIndex;

	public bool isOnMainLoader	= false;

	void OnEnable()
	{
		if (isOnMainLoader == false) {
			next.OnPressed				+= NextSkin;
			previous.OnPressed			+= PreviousSkin;
		}
		
		// The saved index must be in range for the current vehicle's list, or the indexing below
		// throws.
		selectedIndex				= VehicleManager.SelectedSkin;

		GetCurrentTruck ();
		
		currentMaterial.mainTexture	= currentSkins[selectedIndex];
	}

	void NextSkin(GameObject sender)
	{
		// Refreshed before each step because the selected vehicle may have changed since enable.
		GetCurrentTruck ();
		ChangeSelectedSkin (1);
		
		VehicleManager.SelectedSkin = selectedIndex;
		SaveManager.SetLastLevelAndTruckPlayed(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle, VehicleManager.SelectedSkin);
	}

	void PreviousSkin(GameObject sender)
	{
		GetCurrentTruck ();
		ChangeSelectedSkin (-1);
		
		VehicleManager.SelectedSkin = selectedIndex;
		SaveManager.SetLastLevelAndTruckPlayed(GameManager.SelectedLevel, GameManager.SelectedTrack, VehicleManager.SelectedVehicle, VehicleManager.SelectedSkin);
	}
	
	void ChangeSelectedSkin(int direction)
	{
		// Wraps both ways; with four skins, 3 plus 1 gives 0 and 0 minus 1 gives 3.
		selectedIndex			+= direction;
		
		if(selectedIndex < 0) {
			selectedIndex = currentSkins.Count - 1;
		} else if (selectedIndex > currentSkins.Count - 1) {
			selectedIndex = 0;
		}
		
		currentMaterial.mainTexture	= currentSkins[selectedIndex];
	}
	
	void OnDisable()
	{
		if (isOnMainLoader == false) {
			next.OnPressed -= NextSkin;
			previous.OnPressed -= PreviousSkin;
		}
	}

	private void GetCurrentTruck()
	{
		// An unmatched vehicle leaves the previous list and material in place.
		switch (VehicleManager.SelectedVehicle) {
		case Vehicles.Stock:
			currentSkins	= stockSkins;
			currentMaterial	= stock;
			break;
		case Vehicles.Modified:
			currentSkins	= modifiedSkins;
			currentMaterial	= modified;
			break;
		case Vehicles.Unlimited:
			currentSkins	= unlimitedSkins;
			currentMaterial	= unlimited;
			break;
		case Vehicles.Rock_Buggy:
			currentSkins	= rockBuggySkins;
			currentMaterial	= rockBuggy;
			break;
		case Vehicles.Side_X_Side_2:
			currentSkins	= sxs2Skins;
			currentMaterial	= sxs2;
			break;
		case Vehicles.Side_X_Side_4:
			currentSkins	= sxs4Skins;
			currentMaterial	= sxs4;
			break;

		default:
			break;
		}
	}
}
