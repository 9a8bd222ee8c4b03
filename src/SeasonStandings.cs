/*
 * Shows season standings: each driver's points reload from the save, the master list sorts by
 * points in descending order, and rows fill in rank order. The row for "You" is highlighted, its
 * rank is stored as the season place when isFinal is set, and the centering component is rebuilt
 * to start on that row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SeasonStandings : MonoBehaviour {
	public List<RaceResultEntry> racerItems;
	public bool isFinal;

	void OnEnable()
	{
		foreach(var driver in CpuRaceResults.MasterDriverList)
		{
			driver.points = SaveManager.GetCurrentSeasonStatusPerDriver(driver.name);
		}
		CpuRaceResults.MasterDriverList.Sort((one, two) => two.points.CompareTo(one.points));
		int index = 0;
		foreach (var driver in CpuRaceResults.MasterDriverList)
		{
			PopulateResultsGrid(driver, index);
			++index;
		}
	}

	private void PopulateResultsGrid(CpuDriver driver, int index)
	{
		// racerItems needs at least one row per driver in the master list.
		var entry = racerItems[index];
		entry.name.text = driver.name.ToUpper();
		entry.points.text = "POINTS: " + driver.points;
		entry.points.color = new Color32 (65, 65, 65, 255);
		if(driver.name.Equals("You"))
		{
			entry.name.color = new Color32(160, 00, 0, 255);
			entry.place.color = new Color32(160, 00, 0, 255);
			entry.points.color = new Color32(160, 00, 0, 255);
			// Destroy takes effect at the end of the frame, so AddCenter waits a frame before
			// adding the replacement.
			Destroy(gameObject.GetComponent<UICenterOnChild>());
			if(isFinal)
			{
				Debug.Log("CurrentSeason" + CareerManager.CareerProgress);
				CareerManager.CurrentSeasonPlace = (index + 1);
			}
			StartCoroutine(AddCenter(index));
		}
		else
		{
			entry.name.color = new Color32(65, 65, 65, 255);
			entry.points.color = new Color32(65, 65, 65, 255);
			entry.place.color = new Color32(65, 65, 65, 255);
		}
	}

	IEnumerator AddCenter(int index)
	{
		yield return null;
		var center = gameObject.AddComponent<UICenterOnChild>();
		center.startIndex = index;
	}
}
