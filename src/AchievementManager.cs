/*
 * Unlocks achievements through PlayGameServices and grants vehicle rewards based on game progress.
 * The race and tutorial methods attach InRaceMonitor components to named scene objects and give
 * each one an unlock method as a callback. The season methods are called directly. The two
 * all-tracks checks visit every time-trial track by temporarily rewriting GameManager's selected
 * level and track, so that GetSelectedTrackName yields each save key, and then restore the
 * selection. Vehicle unlock flags are written to PlayerPrefs keys that VehicleSelect later reads.
 */
using UnityEngine;
using System;

public static class AchievementManager 
{
#region Is Race Achievements (single race modifier achievements)
	/// <summary>
	/// Each object named here must exist in the scene when this runs, because GameObject.Find
	/// returns null for a missing name and AddComponent on it would throw. These monitors get true
	/// as their second argument, while the tutorial monitors get false.
	/// </summary>
	public static void MonitorSingleRaceAchievements()
	{
		InRaceMonitor resetMon = GameObject.Find("RecoverButton").AddComponent<InRaceMonitor>();
		resetMon.AddAchievement(CompleteRaceWithoutReset, true);
		
		InRaceMonitor brakeMon = GameObject.Find("Brake").AddComponent<InRaceMonitor>();
		brakeMon.AddAchievement(CompleteRaceWithoutBrakes, true);
		
		InRaceMonitor reverseMon = GameObject.Find("Reverse").AddComponent<InRaceMonitor>();
		reverseMon.AddAchievement(CompleteRaceWithoutReverse, true);
	}
	
	public static void MonitorTutorialAchievements()
	{
		InRaceMonitor skipMon = GameObject.Find("Skip Tutorial").AddComponent<InRaceMonitor>();
		if(skipMon)
		{
			skipMon.AddAchievement(SkipTutorial, false);
		}
		InRaceMonitor passMon = GameObject.Find("Go Race").AddComponent<InRaceMonitor>();
		if(passMon)
		{
			passMon.AddAchievement(CompleteTutorial, false);
		}
	}
	
	public static void CompleteTutorial()
	{
		// Unlocking depends on GPGSSignedIn, which in this code only
		// GameManager.AuthenticationPassed sets to true. When the player is signed out, the call
		// is simply skipped.
		if(GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_COMPLETE_TUTORIAL",true);
		}
	}
	
	public static void SkipTutorial()
	{
		if(GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SKIP_TUTORIAL",true);
		}
	}
	
	public static void CompleteSeason1()
	{
		Debug.Log("CompleteSeason1");
		if(GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_COMPLETE_SEASON_1",true);
		}
	}
	
	public static void CompleteSeason2()
	{
		Debug.Log("CompleteSeason2");
		if(GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_COMPLETE_SEASON_2",true);
		}
	}
	
	public static void CompleteSeason3()
	{
		Debug.Log("CompleteSeason3");
		// Completion is saved before the sign-in check, so season 3 progress is recorded even when
		// the player is not signed in.
		SaveManager.SetSeason3Completed();
		SaveManager.SetSeason3JustCompleted(true);
		if(GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_COMPLETE_SEASON_3",true);
		}
	}
	
	public static void CompleteSeason1InFirst()
	{
		Debug.Log("CompleteSeason1InFirst");
		PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SEASON_1_IN_FIRST",true);
	}
	
	public static void CompleteSeason2InFirst()
	{
		Debug.Log("CompleteSeason2InFirst");
		if(GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SEASON_2_IN_FIRST",true);
		}
	}
	
	public static void CompleteSeason3InFirst()
	{
		Debug.Log("CompleteSeason3InFirst");
		if(GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SEASON_3_IN_FIRST",true);
		}
	}
	
	public static void CompleteSeason3KOHInFirst()
	{
		Debug.Log("CompleteSeason3KOHInFirst");
		if(GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SEASON_3_KOH_IN_FIRST",true);
		}
	}
	
	public static void CompleteRaceWithoutReset()
	{
		if(GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_NO_RESET",true);
		}
	}
	
	public static void CompleteRaceWithoutBrakes()
	{
		if(GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_NO_BRAKES",true);
		}
	}
	
	public static void CompleteRaceWithoutReverse()
	{
		PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_NO_REVERSE",true);
	}
#endregion
	
	/// <summary>
	/// Counts tracks with a saved medal value of at least 1 across all five time-trial levels. The
	/// achievement unlocks only when that count is exactly 32 and the player is signed in.
	/// GetMedalEarned is keyed by track name, and GetSelectedTrackName reads only the static
	/// selection, so the selection is overwritten for each track.
	/// </summary>
	public static void GetParTimeInAllTtTracks()
	{
		//save off current
		Levels currentLevel = GameManager.SelectedLevel;
		int selectedTrack = GameManager.SelectedTrack;
		
		int numberOfParsEarned = 0;
		
		//get all stampede par times
		GameManager.SelectedLevel = Levels.Stampede;
		// Tracks are numbered from 1. For example, a level whose enum has three names is checked
		// as tracks 1, 2 and 3; the names themselves are only counted.
		int track = 1;
		foreach(string name in System.Enum.GetNames(typeof(Stampede)))
		{
			GameManager.SelectedTrack = track;
			// Passing false keeps the plain enum name as the key, without the ticket-race rewrite.
			if(SaveManager.GetMedalEarned(GameManager.GetSelectedTrackName(false)) >= 1)
			{
				numberOfParsEarned++;
			}
			track++;
		}
		
		//get all badlands par times
		GameManager.SelectedLevel = Levels.Badlands;
		track = 1;
		foreach(string name in System.Enum.GetNames(typeof(Badlands)))
		{
			GameManager.SelectedTrack = track;
			if(SaveManager.GetMedalEarned(GameManager.GetSelectedTrackName(false)) >= 1)
			{
				numberOfParsEarned++;
			}
			track++;
		}
		
		//get all england par times
		GameManager.SelectedLevel = Levels.England;
		track = 1;
		foreach(string name in System.Enum.GetNames(typeof(England)))
		{
			GameManager.SelectedTrack = track;
			if(SaveManager.GetMedalEarned(GameManager.GetSelectedTrackName(false)) >= 1)
			{
				numberOfParsEarned++;
			}
			track++;
		}
		
		//get all KOH par times
		GameManager.SelectedLevel = Levels.KOH;
		track = 1;
		foreach(string name in System.Enum.GetNames(typeof(KOH)))
		{
			GameManager.SelectedTrack = track;
			if(SaveManager.GetMedalEarned(GameManager.GetSelectedTrackName(false)) >= 1)
			{
				numberOfParsEarned++;
			}
			track++;
		}
		
		//get all Baja par times
		GameManager.SelectedLevel = Levels.Baja;
		track = 1;
		foreach(string name in System.Enum.GetNames(typeof(Baja)))
		{
			GameManager.SelectedTrack = track;
			if(SaveManager.GetMedalEarned(GameManager.GetSelectedTrackName(false)) >= 1)
			{
				numberOfParsEarned++;
			}
			track++;
		}
		
		if(numberOfParsEarned == 32 && GameManager.GPGSSignedIn)
		{
			PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_PAR_TIME_ALL_TRACKS",true);
		}
		

		// Restoring the selection matters because the loops leave GameManager pointing at the last
		// Baja track, which later reads of SelectedLevel and SelectedTrack would otherwise see.
		GameManager.SelectedLevel = currentLevel;
		GameManager.SelectedTrack = selectedTrack;
	}
	
	/// <summary>
	/// Follows the same walk as GetParTimeInAllTtTracks, but a track counts only when its saved
	/// medal value is exactly 3.
	/// </summary>
	public static void GetGoldTimeInAllTtTracks()
	{
		//save off current
		Levels currentLevel = GameManager.SelectedLevel;
		int selectedTrack = GameManager.SelectedTrack;
		
		int numberOfGoldsEarned = 0;
		
		//get all stampede gold times
		GameManager.SelectedLevel = Levels.Stampede;
		int track = 1;
		foreach(string name in System.Enum.GetNames(typeof(Stampede)))
		{
			GameManager.SelectedTrack = track;
			if(SaveManager.GetMedalEarned(GameManager.GetSelectedTrackName(false)) == 3)
			{
				numberOfGoldsEarned++;
			}
			track++;
		}
		
		//get all badlands gold times
		GameManager.SelectedLevel = Levels.Badlands;
		track = 1;
		foreach(string name in System.Enum.GetNames(typeof(Badlands)))
		{
			GameManager.SelectedTrack = track;
			if(SaveManager.GetMedalEarned(GameManager.GetSelectedTrackName(false)) == 3)
			{
				numberOfGoldsEarned++;
			}
			track++;
		}
		
		//get all england gold times
		GameManager.SelectedLevel = Levels.England;
		track = 1;
		foreach(string name in System.Enum.GetNames(typeof(England)))
		{
			GameManager.SelectedTrack = track;
			if(SaveManager.GetMedalEarned(GameManager.GetSelectedTrackName(false)) == 3)
			{
				numberOfGoldsEarned++;
			}
			track++;
		}
		
		//get all KOH gold times
		GameManager.SelectedLevel = Levels.KOH;
		track = 1;
		foreach(string name in System.Enum.GetNames(typeof(KOH)))
		{
			GameManager.SelectedTrack = track;
			if(SaveManager.GetMedalEarned(GameManager.GetSelectedTrackName(false)) == 3)
			{
				numberOfGoldsEarned++;
			}
			track++;
		}
		
		//get all Baja gold times
		GameManager.SelectedLevel = Levels.Baja;
		track = 1;
		foreach(string name in System.Enum.GetNames(typeof(Baja)))
		{
			GameManager.SelectedTrack = track;
			if(SaveManager.GetMedalEarned(GameManager.GetSelectedTrackName(false)) == 3)
			{
				numberOfGoldsEarned++;
			}
			track++;
		}
		// When exactly 32 tracks qualify, the SXS4Unlock flag and SetFPVUnlocked are written
		// whether or not the player is signed in; only the achievement needs sign-in.
		// VehicleSelect reads SXS4Unlock to decide whether Side_X_Side_4 is selectable.
		if(numberOfGoldsEarned == 32)
		{
			PlayerPrefs.SetInt("SXS4Unlock",1);
			SaveManager.SetFPVUnlocked();
			if(GameManager.GPGSSignedIn)
			{
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_GOLD_TIME_ALL_TRACKS",true);
			}
		}

		GameManager.SelectedLevel = currentLevel;
		GameManager.SelectedTrack = selectedTrack;
	}

	/// <summary>
	/// Requires GetSeasonFirsts to return exactly 1 for all three seasons. It then writes
	/// SXS2Unlock, which VehicleSelect checks for Side_X_Side_2, and calls SetFPVUnlocked, both
	/// regardless of sign-in.
	/// </summary>
	public static void CompleteAllThreeSeasonsInFirst()
	{
		Debug.Log("CompleteAllThreeSeasonsInFirst");
		if(SaveManager.GetSeasonFirsts(Season.Season_1) == 1 
			&& SaveManager.GetSeasonFirsts(Season.Season_2) == 1
			&& SaveManager.GetSeasonFirsts(Season.Season_3) == 1)
		{
			PlayerPrefs.SetInt("SXS2Unlock",1);
			SaveManager.SetFPVUnlocked();
			if(GameManager.GPGSSignedIn)
			{
				PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_ALL_SEASONS_IN_FIRST",true);
			}
		}
	}
}
