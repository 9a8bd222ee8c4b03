/*
 * Asks for confirmation and then restarts the current career season. Pressing this object shows
 * the message; No only hides it. Yes appends a fresh driver list, clears saved event and season
 * standings and the player's event time and season points, and sets the current season back to its
 * first race. It then refreshes the season grid by turning it off and back on a frame later.
 */
using UnityEngine;
using System.Collections;

public class ResetSeason : MonoBehaviour {
	public GameObject resetSeasonMessage;
	public GetButtonPress yes;
	public GetButtonPress no;
	public GameObject seasonGrid;
	
	public GameObject chooseSeason;
	
	void OnEnable() {
		yes.OnPressed += Yes;
		no.OnPressed += No;
	}
	
	void OnDisable() {
		yes.OnPressed -= Yes;
		no.OnPressed -= No;
	}
	
	void OnPress() {
		resetSeasonMessage.SetActive(true);
	}
	
	void Yes(GameObject sender) {
		
		CpuRaceResults.MasterDriverList.AddRange(CpuRaceResults.CreateDriverList());
		SaveManager.ClearCurrentEventStatusPerDriver();
		SaveManager.ClearCurrentSeasonStatusPerDriver();
		
		PlayerPrefs.SetFloat("YouEventTime",0);
		PlayerPrefs.SetInt("YouSeasonPoints", 0);
		
		switch(SaveManager.GetCurrentSeason()) {
			case Season.Season_1:
				SaveManager.SetSeason1(Season1.Stampede_1);
				break;
			
			case Season.Season_2:
				SaveManager.SetSeason2(Season2.Stampede_1);
				break;
			
			case Season.Season_3:
				SaveManager.SetSeason3(Season3.Stampede_1);
				break;	
		
		}
		
		resetSeasonMessage.SetActive(false);
		seasonGrid.SetActive(false);
		StartCoroutine(ResetSeasonGrid());
		
	
		// The season chooser opens when Season 1 and Season 2 both have a nonzero firsts count, or
		// when Season 1's count is zero and Season 3 is marked completed.
		if(SaveManager.GetSeasonFirsts(Season.Season_1) != 0) {
			if(SaveManager.GetSeasonFirsts(Season.Season_2) != 0){
				chooseSeason.SetActive(true);
			}
		}else {
			if(SaveManager.GetSeason3Completed()) {
				chooseSeason.SetActive(true);
			}
		}
	}
	
	
	void No(GameObject sender) {
		resetSeasonMessage.SetActive(false);
	}
	
	IEnumerator ResetSeasonGrid() {
		yield return null;
		seasonGrid.SetActive(true);
	}
}
