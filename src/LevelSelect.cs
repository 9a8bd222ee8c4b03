/*
 * Lets the player pick a series and a track within it, writing both choices straight into
 * GameManager's static selection. Five series buttons all route to ChangeSelectedLevel, which
 * tells them apart by the sender's tag, while the next and previous buttons step a track index
 * that wraps around. Each change refreshes the label and shows or hides the locked message, and a
 * series change also informs autoTrack. Handlers are attached in OnEnable and detached in
 * OnDisable, so presses are only handled while this object is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelect : MonoBehaviour {
	
	public GetButtonPress next;
	public GetButtonPress previous;
	public UILabel selectedTrackText;
	
	public GameObject england;
	public GameObject badlands;
	public GameObject stampede;
	public GameObject koh;
	public GameObject bonus;
	
	public AutoTrack autoTrack;
	public GameObject vehicleHolder;
	
	public GameObject lockedMessage;
	public GameObject nextButtonForLock;
	
	/// <summary>
	/// Current track, 1-based, kept between 1 and selectedLevelLength by ChangeSelectedTrack.
	/// </summary>
	int selectedTrackIndex = 1;
	/// <summary>
	/// Number of tracks in the current series, taken from the count of names in that series' enum.
	/// </summary>
	int selectedLevelLength = 6;
	
	void OnEnable() {
		england.GetComponent<GetButtonPress>().OnPressed += ChangeSelectedLevel;
		badlands.GetComponent<GetButtonPress>().OnPressed += ChangeSelectedLevel;
		stampede.GetComponent<GetButtonPress>().OnPressed += ChangeSelectedLevel;
		koh.GetComponent<GetButtonPress>().OnPressed += ChangeSelectedLevel;		
		bonus.GetComponent<GetButtonPress>().OnPressed += ChangeSelectedLevel;		
		
		next.OnPressed += NextTrack;
		previous.OnPressed += PreviousTrack;
		
		// Reseeded from GameManager on each enable so stepping continues from the stored track and
		// series length rather than the field defaults.
		selectedTrackIndex = GameManager.SelectedTrack;
		selectedLevelLength = GameManager.GetLevelLength();
		// The series checkbox is ticked after a 0.05 second delay rather than in this call.
		StartCoroutine(WaitAFrame());
	}
	
	void OnDisable() {
		england.GetComponent<GetButtonPress>().OnPressed -= ChangeSelectedLevel;
		badlands.GetComponent<GetButtonPress>().OnPressed -= ChangeSelectedLevel;
		stampede.GetComponent<GetButtonPress>().OnPressed -= ChangeSelectedLevel;
		koh.GetComponent<GetButtonPress>().OnPressed -= ChangeSelectedLevel;	
		bonus.GetComponent<GetButtonPress>().OnPressed -= ChangeSelectedLevel;	
		
		next.OnPressed -= NextTrack;
		previous.OnPressed -= PreviousTrack;
	}
	
	IEnumerator WaitAFrame() {
		yield return new WaitForSeconds(.05f);
		SetSelectedLevelStickers();
	}
	
	void Start() {
		selectedTrackText.text = GameManager.SelectedLevel.ToString() + " " + GameManager.SelectedTrack.ToString();
		CheckIfUnlocked();
	}
	
	void NextTrack(GameObject sender) {
		GameManager.SelectedTrack = ChangeSelectedTrack(1);
		selectedTrackText.text = GameManager.SelectedLevel.ToString() + " " + GameManager.SelectedTrack.ToString();
		CheckIfUnlocked();
	}
	
	void PreviousTrack(GameObject sender) {
		GameManager.SelectedTrack = ChangeSelectedTrack(-1);
		selectedTrackText.text = GameManager.SelectedLevel.ToString() + " " + GameManager.SelectedTrack.ToString();
		CheckIfUnlocked();
	}
	
	/// <summary>
	/// Adds direction to the index and wraps at both ends, storing the result in the field as well
	/// as returning it: with a length of 6, 6 + 1 gives 7 and becomes 1, and 1 - 1 gives 0 and
	/// becomes 6. Wrapping jumps to the far end, so steps are expected to be 1 or -1.
	/// </summary>
	int ChangeSelectedTrack(int direction) {
		selectedTrackIndex += direction;
		
		if(selectedTrackIndex < 1) {
			selectedTrackIndex = selectedLevelLength;
		}else if(selectedTrackIndex > selectedLevelLength) {
			selectedTrackIndex = 1;
		}
		
		return selectedTrackIndex;
	}
	
	void ChangeSelectedLevel(GameObject sender) {
		
		// A tag matching none of the cases leaves the series and length unchanged, but the code
		// below still resets the track to 1.
		switch(sender.tag) {
			case "england":
				selectedLevelLength = System.Enum.GetNames(typeof(England)).Length;
				
				GameManager.SelectedLevel = Levels.England;
				break;
			case "badlands":
				selectedLevelLength = System.Enum.GetNames(typeof(Badlands)).Length;
				
				GameManager.SelectedLevel = Levels.Badlands;
				break;
			case "stampede":
				selectedLevelLength = System.Enum.GetNames(typeof(Stampede)).Length;
				
				GameManager.SelectedLevel = Levels.Stampede;
				break;
			case "koh":
				selectedLevelLength = System.Enum.GetNames(typeof(KOH)).Length;
				
				GameManager.SelectedLevel = Levels.KOH;
				break;
			case "bonus":
				// The bonus button selects the Baja series and takes its length from the Baja
				// enum.
				selectedLevelLength = System.Enum.GetNames(typeof(Baja)).Length;
				
				GameManager.SelectedLevel = Levels.Baja;
				break;
		}
		
		// Switching series always restarts at track 1, both locally and in GameManager.
		selectedTrackIndex = 1;
		GameManager.SelectedTrack = selectedTrackIndex;
		selectedTrackText.text = GameManager.SelectedLevel.ToString() + " " + GameManager.SelectedTrack.ToString();

		autoTrack.ChangeSeries(GameManager.SelectedLevel);
	
		CheckIfUnlocked();
	}
	
	/// <summary>
	/// Hides the locked message and shows the forward button when LevelManager.IsLevelUnlocked
	/// returns true, and does the reverse otherwise. It takes no arguments, so it is called again
	/// after every series or track change.
	/// </summary>
	void CheckIfUnlocked() {
		if(LevelManager.IsLevelUnlocked()) {
			lockedMessage.SetActive(false);
			nextButtonForLock.SetActive(true);
		}else {
			lockedMessage.SetActive(true);
			nextButtonForLock.SetActive(false);
		}
	}
	
	/// <summary>
	/// Ticks only the checkbox of the series stored in GameManager; the other checkboxes are not
	/// touched here.
	/// </summary>
	void SetSelectedLevelStickers() {
		switch(GameManager.SelectedLevel) {
			case Levels.Stampede:
				stampede.GetComponent<UICheckbox>().isChecked = true;
				break;
			case Levels.Badlands:
				badlands.GetComponent<UICheckbox>().isChecked = true;
				break;
			case Levels.England:
				england.GetComponent<UICheckbox>().isChecked = true;
				break;
			case Levels.KOH:
				koh.GetComponent<UICheckbox>().isChecked = true;
				break;
			case Levels.Baja:
				bonus.GetComponent<UICheckbox>().isChecked = true;
				break;
		}
	}
}
