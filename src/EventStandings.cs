/*
 * Builds an event standings table by loading each driver's saved event time, sorting the master
 * driver list fastest first and scoring points from position and time. Each driver then fills the
 * results row at the same index, the player's row is highlighted and centred, and a final event
 * saves the season status once all points are set.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class EventStandings : MonoBehaviour {

    public List<RaceResultEntry> racerItems;
    public bool isFinal;
		
	void OnEnable()
	{
		foreach(CpuDriver item in CpuRaceResults.MasterDriverList)
		{
			item.lastTime = SaveManager.GetCurrentEventStatusPerDriver(item.name);
		}

		CpuRaceResults.MasterDriverList.Sort(delegate(CpuDriver one, CpuDriver two)
		{
			return one.lastTime.CompareTo(two.lastTime);
		});
		
		// The ascending sort puts the fastest time at index 0 and the slowest scored time at index
		// 20, so the list must hold at least 21 drivers.
		float minValue = CpuRaceResults.MasterDriverList[0].lastTime;
		float maxValue = CpuRaceResults.MasterDriverList[20].lastTime;

		// Maps the time gap onto 900 points above a floor of 100. For example, min 60 and max 150
		// give mult 10, and a time of 105 scores (150 - 105) * 10 + 100 = 550.
		float mult = 900.0f / (maxValue - minValue);
		
		int i = 0;
		foreach(CpuDriver driver in CpuRaceResults.MasterDriverList)
		{
			// The checks run in order, so first place gets 1000 even if marked DNF, and a DNF at
			// index 20 gets 0.
			if(i == 0)
			{
				driver.points = 1000;
			}
			else if(driver.dnf)
			{
                driver.points = 0;
			}
			else if(i == 20)
			{
				driver.points = 100;
			}
			else
			{
				driver.points = (int)((maxValue - driver.lastTime) * mult) + 100;
			}

			PopulateResultsGrid(driver, i);
			i++;
		}

		if(isFinal)
		{
			SaveManager.SetCurrentSeasonStatusPerDriver();
		}
	}

	private void PopulateResultsGrid(CpuDriver driver, int index)
	{
		// racerItems must have a row for every index the driver list reaches.
		RaceResultEntry item = racerItems[index];
		
        item.name.text = driver.name.ToUpper();
        item.time.text = "TIME: " + Utilities.CalcTimeString(driver.lastTime);
        item.points.text = "POINTS: " + driver.points;
		item.points.color = new Color32(65, 65, 65, 255);

		if(!isFinal)
		{
			item.points.gameObject.SetActive(false);
		}

		if(driver.name.Equals("You"))
		{
			if(index == 0 && GameManager.SelectedLevel == Levels.KOH && GameManager.SelectedTrack == 6)
			{
				AchievementManager.CompleteSeason3KOHInFirst();
			}

			item.name.color = new Color32(160, 0, 0, 255);
			item.time.color = new Color32(160, 0, 0, 255);
			item.place.color = new Color32(160, 0, 0, 255);
			item.points.color = new Color32(160, 0, 0, 255);
			// Unity's Destroy takes effect at the end of the frame, so AddCenter adds the new
			// UICenterOnChild one frame later, starting on the player's row.
			Destroy(gameObject.GetComponent<UICenterOnChild>());
			StartCoroutine(AddCenter(index));
		}
		else
		{
			item.name.color = new Color32(65, 65, 65, 255);
			item.time.color = new Color32(65, 65, 65, 255);
			item.place.color = new Color32(65, 65, 65, 255);
			item.points.color = new Color32(65, 65, 65, 255);
		}
	}

	IEnumerator AddCenter(int index)
	{
		yield return null;
		UICenterOnChild center = gameObject.AddComponent<UICenterOnChild>();
		center.startIndex = index;
	}
}
