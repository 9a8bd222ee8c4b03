/*
 * Restores saved state when the main menu starts: first the last-played series, track, vehicle and
 * skin, then control, audio, graphics and mode options, before rebuilding vehicle and level data.
 * The splash is shown only on the first load in a session; later visits go straight to the main
 * panel. It then fires the scene-loaded event, which LoadingScreen listens for to remove itself.
 */
using UnityEngine;

public class MainMenuLoad : MonoBehaviour {
	
	public GameObject splash;
	public GameObject main;
	public AudioSource menuMusic;
	private float musicVolume = -1;
	
	void Start () {
		GameManager.inMenu = true;
		
		LastLevelAndTruckPlayedValues lastLevelAndTruckPlayed = SaveManager.GetLastLevelAndTruckPlayed();
		
		GameManager.SelectedLevel = lastLevelAndTruckPlayed.level;
		GameManager.SelectedTrack = lastLevelAndTruckPlayed.race;
		VehicleManager.SelectedVehicle = lastLevelAndTruckPlayed.vehicle;
		VehicleManager.SelectedSkin = lastLevelAndTruckPlayed.skinIndex;
		
		OptionsValues options = SaveManager.GetOptions();
		ControlsManager.ControlLayout = options.controlLayout;
		ControlsManager.Handedness = options.handedness;
		GameManager.Music = options.musicVolume;
		GameManager.SFX = options.sfxVolume;
		GameManager.GFXMode = options.gfxMode;
		GameManager.ProMode = options.proMode;
		GameManager.HelmetMode = options.helmetMode;
		
		VehicleManager.BuildNew();
		LevelManager.Init();
		
		
		if(GameManager.isLoaded) {
			main.SetActive(true);
		}else {
			splash.SetActive(true);
		}
		
		GameManager.isLoaded = true;
		
		EventManager.FireSceneLoaded();
	}
	
	/// <summary>
	/// Copies GameManager.Music to the audio source; because musicVolume starts at -1, the first
	/// frame always applies it.
	/// </summary>
	void Update() {
		if(musicVolume != GameManager.Music) {
			menuMusic.volume = GameManager.Music;
		}
		musicVolume = GameManager.Music;
	}
}
