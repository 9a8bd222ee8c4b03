// The time trial's results, medals and unlocks, and the in-race achievement monitors.
using System;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test plays a time trial, or calls the game's medal code, and checks the results screen,
	/// the saved prefs and the text the game logs.
	/// </summary>
	public class RaceResultsTests
	{
		[Fact]
		public void ResultsShowTimesAndMedalKeepTheBestAndGoldEverywhereUnlocksTheFourSeaterAndHelmetCam()
		{
			using (Game game = Race.Menu())
			{
				// Every track of the five levels except Stampede_1 gets gold (3) first, so that a
				// gold on Stampede_1 completes the set and unlocks the four-seater and the helmet
				// cam.
				foreach (string level in new[] { "Stampede", "Badlands", "England", "KOH", "Baja" })
					foreach (string track in Enum.GetNames(game.Type(level)))
						if (track != "Stampede_1")
							game.Call("SaveManager", "SetMedalEarned", track, 3);
				// The recover tapped after the countdown adds the 10 second penalty that the
				// results screen then shows.
				Race.Load(game).Run("wait 0.3\ntap Go\nwait 4.6\ntap RecoverButton\nwait 1");
				// The results open about two seconds after the finish gate is entered, so 2.1 s is
				// waited.
				string shown = game.Run("enter FinishGate \"Gate Triggerer\"\nwait 2.1");
				// GameManager.time is the driven time alone; the penalty is added on top for the
				// total and the record.
				float time = (float)game.Static("GameManager", "time");
				var screen = game.Look("Finished Time Trials");
				Assert.Equal(game.Call("Utilities", "CalcTimeString", time), screen["UI Root/Finished Time Trials/Time"]);
				Assert.Equal("+10 seconds", screen["UI Root/Finished Time Trials/Penalty"]);
				Assert.Equal(game.Call("Utilities", "CalcTimeString", time + 10f), screen["UI Root/Finished Time Trials/Total"]);
				Assert.Equal("GOLD", screen["UI Root/Finished Time Trials/Medal"]);
				Assert.Equal(152, (int)Math.Round((float)game.Component("Medal", "UILabel").color.r * 255f));
				Assert.Contains("UI Root/Finished Time Trials/Got Medal", screen.Keys);
				Assert.DoesNotContain("UI Root/Finished Time Trials/No Medal", screen.Keys);
				var saved = game.Saved();
				Assert.Equal("3", saved["Medal,Stampede_1"]);
				// Record times are saved in whole milliseconds, cut off by the int cast: 172.3456
				// s plus 10 gives 182345. This first run is filed under rank 1.
				Assert.Equal(((int)((time + 10f) * 1000)).ToString(), saved["RecordTime,Stampede,1,1"]);
				Assert.Equal("1", saved["SXS4Unlock"]);
				Assert.Equal("1", saved["FPVUnlocked"]);
				// No player is signed in, so no achievement unlock is logged.
				Assert.DoesNotContain("gpgs: unlockAchievement", shown);

				// Three repairs: past the bronze time, no medal; the gold stays and the time is second best.
				game.Run("tap Restart\nwait 0.3\ntap Go\nwait 4.6\ntap Repair\nwait 1.1\ntap Repair\nwait 1.1\ntap Repair\nwait 1.1");
				// Three repairs at 60 s each add 180 s, which alone reaches the 180 s bronze time,
				// so no medal is earned.
				game.Run("enter FinishGate \"Gate Triggerer\"\nwait 2.1");
				screen = game.Look("Finished Time Trials");
				Assert.Equal("", screen["UI Root/Finished Time Trials/Medal"]);
				Assert.Contains("UI Root/Finished Time Trials/No Medal", screen.Keys);
				Assert.DoesNotContain("UI Root/Finished Time Trials/Got Medal", screen.Keys);
				saved = game.Saved();
				// The saved medal only goes up, so the earlier gold stays.
				Assert.Equal("3", saved["Medal,Stampede_1"]);
				// The slower total is filed as rank 2; about 180-odd seconds gives a millisecond
				// count starting with 18.
				Assert.StartsWith("18", saved["RecordTime,Stampede,1,2"]);
			}
		}

		[Fact]
		public void YesOnTheSignInPromptSignsInAndAFinishedTimeTrialPostsItsScore()
		{
			using (WebServer web = new WebServer())
			using (Game game = new Game(null, web.Base))
			{
				// Tapping Yes signs in; the menu route then races the first time trial track, Baja
				// 1, as the leaderboard id shows.
				game.Run("wait 0.1\ntap Yes\nwait 4\ntap Continue\ntap \"Time Trials\"\ntap Next\ntap \"Race Time Trial\"\nwait 0.3\ntap Go\nwait 4.6");
				string shown = game.Run("enter FinishGate \"Gate Triggerer\"\nwait 2.1");
				float time = (float)game.Static("GameManager", "time");
				// The score is posted in milliseconds without the penalty, cut off by the long
				// cast.
				Assert.Contains("gpgs: submitScore LEADERBOARD_ID_BAJA_1 " + (long)(time * 1000), shown);
				Assert.DoesNotContain("Exception", shown);
			}
		}

		[Fact]
		public void MedalsFollowTheTracksParTimesAndOnlyABetterOneIsSaved()
		{
			// Stampede 1: gold 150 s, silver 165 s, bronze 180 s.
			using (Game game = Race.Enter())
			{
				dynamic parTimes = game.Component("Par Times", "ParTimes");
				// Each row is a time, the medal it earns and the medal saved afterwards. 150.5 s
				// misses gold (150 or less) and earns silver; 180 s still earns bronze but leaves
				// the saved gold; 180.5 s earns nothing and the label's alpha is 0.
				var medals = new (float time, string medal, string saved)[]
				{
					(165f, "SILVER", "2"), (150.5f, "SILVER", "2"), (150f, "GOLD", "3"), (180f, "BRONZE", "3"), (180.5f, null, "3")
				};
				foreach (var expected in medals)
				{
					dynamic earned = parTimes.SetMedalEarned(expected.time);
					Assert.Equal(expected.medal, (string)earned.medal);
					Assert.Equal(expected.medal == null ? 0 : 255, (int)earned.color.a);
					Assert.Equal(expected.saved, game.Call("UnityEngine.PlayerPrefs", "GetInt", "Medal,Stampede_1", 0).ToString());
				}
				// A single gold on one track does not unlock the helmet cam.
				Assert.Equal("0", game.Call("UnityEngine.PlayerPrefs", "GetInt", "FPVUnlocked", 0).ToString());
			}
		}

		[Fact]
		public void RunningPutsMonitorsOnRecoverBrakeAndReverseThatGoWithTheRace()
		{
			using (Game game = Race.Run())
			{
				Type monitor = game.Type("InRaceMonitor");
				dynamic[] controls = { game.Find("RecoverButton"), game.Find("Brake"), game.Find("Reverse") };
				foreach (dynamic control in controls)
					Assert.NotNull(control.GetComponent(monitor));
				// The monitors are removed once the finish gate is entered; using Reverse alone
				// unlocks no achievement.
				string shown = game.Run("press Reverse\nrelease Reverse\nenter FinishGate \"Gate Triggerer\"\nwait 0.2");
				foreach (dynamic control in controls)
					Assert.True(control.GetComponent(monitor) == null);
				Assert.DoesNotContain("gpgs: unlockAchievement", shown);
			}
		}
	}
}
