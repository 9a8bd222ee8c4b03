/*
 * Lets the player choose which career season to play. Each button sets the current season, rewinds
 * that season to its first race, hides the chooser, and refreshes the season grid by turning it
 * off and back on a frame later. On enable, all three season firsts counts are zeroed when no
 * Season1Place key is saved. The chooser is then shown once after Season 3 was just completed,
 * provided every season has a nonzero firsts count, and that flag is cleared.
 */
using UnityEngine;
using System.Collections;

public class SelectSeason : MonoBehaviour {
	public GetButtonPress season1;
	public GetButtonPress season2;
	public GetButtonPress season3;
	
	public GameObject chooseSeason;
	public GameObject seasonGrid;
	
	void OnEnable() {
		season1.OnPressed += SetSeason1;
		season2.OnPressed += SetSeason2;
		season3.OnPressed += SetSeason3;

		if(!PlayerPrefs.HasKey("Season1Place")) {
			SaveManager.SetSeasonFirsts(Season.Season_1, 0);
			SaveManager.SetSeasonFirsts(Season.Season_2, 0);
			SaveManager.SetSeasonFirsts(Season.Season_3, 0);
		}
		
		if(SaveManager.GetSeasonFirsts(Season.Season_1) != 0 && SaveManager.GetSeason3JustCompleted() == true){
			if(SaveManager.GetSeasonFirsts(Season.Season_2) != 0 &&
				SaveManager.GetSeasonFirsts(Season.Season_3) != 0) {
				chooseSeason.SetActive(true);
				SaveManager.SetSeason3JustCompleted(false);
			}
		}
	}
	
	void OnDisable() {
		season1.OnPressed -= SetSeason1;
		season2.OnPressed -= SetSeason2;
		season3.OnPressed -= SetSeason3;	
	}

	void SetSeason1 (GameObject sender) {
		SaveManager.SetCurrentSeason(Season.Season_1);
		SaveManager.SetSeason1(Season1.Stampede_1);
		
		chooseSeason.SetActive(false);
		seasonGrid.SetActive(false);
		StartCoroutine(ResetSeasonGrid());
	}
	
	void SetSeason2 (GameObject sender) {
		SaveManager.SetCurrentSeason(Season.Season_2);
		SaveManager.SetSeason2(Season2.Stampede_1);
		
		chooseSeason.SetActive(false);
		seasonGrid.SetActive(false);
		StartCoroutine(ResetSeasonGrid());
	}
	
	void SetSeason3 (GameObject sender) {
		SaveManager.SetCurrentSeason(Season.Season_3);
		SaveManager.SetSeason3(Season3.Stampede_1);
		
		chooseSeason.SetActive(false);
		seasonGrid.SetActive(false);
		StartCoroutine(ResetSeasonGrid());
	}
	
	/// <summary>
	/// Waits one frame before reactivating, so the grid goes through a full disable and enable.
	/// </summary>
	IEnumerator ResetSeasonGrid() {
		yield return null;
		seasonGrid.SetActive(true);
	}
}
