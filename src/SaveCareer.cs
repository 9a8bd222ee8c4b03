/*
 * Updates career progress and saves it at the end of the frame in which it is triggered, by a
 * click when useButtonPress is set and on enable otherwise. Save moves one race forward for a
 * completed race or one race back for a restarted one, with completed taking priority. It then
 * stores all three seasons' progress and the current season.
 */
using UnityEngine;
using System.Collections;

public class SaveCareer : MonoBehaviour
{
	public bool useButtonPress;
	public bool thisRaceRestarted;
	public bool thisRaceCompleted;

	void OnClick()
	{
		if (useButtonPress)
		{

			StartCoroutine(SaveDelay());
		}
	}

	void OnEnable()
	{
		if (!useButtonPress)
		{
			StartCoroutine(SaveDelay());
		}
	}

	IEnumerator SaveDelay()
	{
		// Saving at end of frame includes changes that other scripts made earlier in the same
		// frame.
		yield return new WaitForEndOfFrame();
		Save();
	}

	private void Save()
	{
		if (thisRaceCompleted)
		{
			IncrementCareer(1);
		}
		else if (thisRaceRestarted)
		{
			IncrementCareer(-1);
		}

		SaveManager.SetSeason1(CareerManager.Season1Progress);
		SaveManager.SetSeason2(CareerManager.Season2Progress);
		SaveManager.SetSeason3(CareerManager.Season3Progress);
		SaveManager.SetCurrentSeason(CareerManager.CareerProgress);
	}

	private void IncrementCareer(int amount)
	{
		

		// This method treats race indices from 1 to the enum's name count minus 1 as valid, and
		// seasons cycle 1, 2, 3, 1.
		switch (CareerManager.CareerProgress)
		{
			case Season.Season_1:
				// raceIndex is declared in this case but scoped to the whole switch, so the later
				// cases assign it without redeclaring.
				int raceIndex = (int)CareerManager.Season1Progress;

				raceIndex += amount;

				// With, say, six Season1 names the last race is 5; completing it gives 6, which
				// moves to race 1 of Season 2, sets Season 1 back to race 1 and marks the final of
				// the series.
				if (raceIndex > System.Enum.GetNames(typeof(Season1)).Length - 1)
				{
					raceIndex = 1;
					CareerManager.CareerProgress = Season.Season_2;
					CareerManager.Season2Progress = (Season2)raceIndex;
					CareerManager.Season1Progress = (Season1)raceIndex;
					GameManager.isFinalOfSeries = true;
				}
				else if (raceIndex < 1)
				{
					// Stepping back from race 1 goes to the last race of the previous season,
					// Season 3 here, and resets this season to Stampede_1.
					raceIndex = System.Enum.GetNames(typeof(Season3)).Length - 1;
					CareerManager.CareerProgress = Season.Season_3;
					CareerManager.Season3Progress = (Season3)raceIndex;
					CareerManager.Season1Progress = Season1.Stampede_1;
				}
				else
				{
					CareerManager.Season1Progress = (Season1)raceIndex;
				}

				break;
			case Season.Season_2:
				raceIndex = (int)CareerManager.Season2Progress;

				raceIndex += amount;

				if (raceIndex > System.Enum.GetNames(typeof(Season2)).Length - 1)
				{
					raceIndex = 1;
					CareerManager.CareerProgress = Season.Season_3;
					CareerManager.Season3Progress = (Season3)raceIndex;
					CareerManager.Season2Progress = (Season2)raceIndex;

					GameManager.isFinalOfSeries = true;
				}
				else if (raceIndex < 1)
				{
					raceIndex = System.Enum.GetNames(typeof(Season1)).Length - 1;
					CareerManager.CareerProgress = Season.Season_1;
					CareerManager.Season1Progress = (Season1)raceIndex;
					CareerManager.Season2Progress = Season2.Stampede_1;
				}
				else
				{
					CareerManager.Season2Progress = (Season2)raceIndex;
				}

				break;
			case Season.Season_3:
				raceIndex = (int)CareerManager.Season3Progress;

				raceIndex += amount;

				if (raceIndex > System.Enum.GetNames(typeof(Season3)).Length - 1)
				{
					raceIndex = 1;
					CareerManager.CareerProgress = Season.Season_1;
					CareerManager.Season3Progress = (Season3)raceIndex;
					CareerManager.Season1Progress = (Season1)raceIndex;
					GameManager.isFinalOfSeries = true;
				}
				else if (raceIndex < 1)
				{
					raceIndex = System.Enum.GetNames(typeof(Season2)).Length - 1;
					CareerManager.CareerProgress = Season.Season_2;
					CareerManager.Season2Progress = (Season2)raceIndex;
					CareerManager.Season3Progress = Season3.Stampede_1;
				}
				else
				{
					CareerManager.Season3Progress = (Season3)raceIndex;
				}
				break;
		}
	}

}
