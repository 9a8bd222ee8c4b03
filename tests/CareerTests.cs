// Career races' results: the field's results, the career's advance to the next race, event and
// season, the restart, and the season's end with its records and the vehicle unlock.
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>Enters a career race as a returning player does.</summary>
	static class Career
	{
		/// <summary>
		/// Runner script that ends a race: it enters FinishGate with the object named Gate
		/// Triggerer, then waits 2.2 s so the later steps see what follows the finish.
		/// </summary>
		public const string Finish = "enter FinishGate \"Gate Triggerer\"\nwait 2.2";

		/// <summary>Boots with the tutorial seen and the career saved at this season's race, with
		/// these saved preferences, and races it from the career screen: the countdown is over.</summary>
		public static Game Race(int season, int race, params (string key, object value)[] saved)
		{
			Game game = new Game();
			game.Call("SaveManager", "SetTutorialShown");
			game.Call("SaveManager", "SetCurrentSeason", season);
			// The setter's name is built from the season number, so Race(1, 5) calls SetSeason1
			// with 5 and saves the career at that season's fifth race.
			game.Call("SaveManager", "SetSeason" + season, race);
			// Int values go to SetInt and everything else to SetFloat, so a float pref must be
			// passed as a float literal such as 170f.
			foreach (var (key, value) in saved)
				game.Call("UnityEngine.PlayerPrefs", value is int ? "SetInt" : "SetFloat", key, value);
			game.Run("wait 4\ntap Continue\ntap Career\ntap \"Race Career\"\nwait 0.9\ntap Go\nwait 4.6");
			return game;
		}

		/// <summary>The labels of the grid's 21 rows, top down, by label name.</summary>
		public static List<Dictionary<string, string>> Rows(Game game, string grid)
		{
			Dictionary<string, string> screen = game.Screen(grid);
			// Label keys look like "Row 3/Name". The trailing slash in the prefix stops "Row 1/"
			// from matching "Row 10/Name". Each row's keys are cut after the first '/'. A row with
			// no labels gives an empty dictionary.
			return Enumerable.Range(1, 21).Select(i => screen.Where(line => line.Key.StartsWith("Row " + i + "/"))
				.ToDictionary(line => line.Key.Substring(line.Key.IndexOf('/') + 1), line => line.Value)).ToList();
		}

		public static int Points(Dictionary<string, string> row)
		{
			// "POINTS: 1000" gives 1000. A label without that prefix, or without a number after
			// it, throws.
			return int.Parse(row["Points"].Substring("POINTS: ".Length));
		}

		public static float PrefFloat(this Game game, string key)
		{
			// Missing keys come back as GetFloat's default of 0, so a pref that was never written
			// reads as 0f.
			return (float)game.Call("UnityEngine.PlayerPrefs", "GetFloat", key);
		}

		/// <summary>The field's drivers in the order of the last results or standings.</summary>
		public static List<dynamic> Field(Game game)
		{
			// The items are read dynamically. The tests use only their name and lastTime members.
			return ((IEnumerable<dynamic>)game.Static("CpuRaceResults", "MasterDriverList")).ToList();
		}
	}

	public class CareerTests
	{
		[Fact]
		public void FinishingShowsTheFieldByTimeAboveTheSeasonsParTimeCentredOnTheRedPlayerAndSavesEventTotals()
		{
			// Stampede 1: Season 1's par time is 160 s; three repairs put the player among the field.
			using (Game game = Career.Race(1, 1))
			{
				game.Run("tap Repair\nwait 1.1\ntap Repair\nwait 1.1\ntap Repair\nwait 1.1\n" + Career.Finish);
				var rows = Career.Rows(game, "Results/Grid");
				var field = Career.Field(game);
				Assert.Equal(21, field.Count);
				// The 21 entries are 20 distinct CPU names plus the player's "You".
				Assert.Equal(20, field.Select(driver => (string)driver.name).Where(name => name != "You").Distinct().Count());
				// The player's expected race time is GameManager.points, an int, added to
				// GameManager.time.
				float you = (int)game.Static("GameManager", "points") + (float)game.Static("GameManager", "time");
				for (int i = 0; i < 21; i++)
				{
					float time = field[i].lastTime;
					Assert.Equal(((string)field[i].name).ToUpper(), rows[i]["Name"]);
					Assert.Equal("TIME: " + game.Call("Utilities", "CalcTimeString", time), rows[i]["Time"]);
					Assert.Equal((i + 1).ToString(), rows[i]["Place"]);
					Assert.False(rows[i].ContainsKey("DNF"));
					// This is the event's first race, so each driver's saved EventTime equals this
					// race's time alone.
					Assert.Equal(time, game.PrefFloat((string)field[i].name + "EventTime"));
					if (i > 0)
						Assert.True(time >= field[i - 1].lastTime);
					if (field[i].name != "You")
						Assert.InRange(time, 160f + 160f / 120f, 160f + 111f * 160f / 120f + 55.5f);
				}
				int player = rows.FindIndex(row => row["Name"] == "YOU");
				Assert.Equal(you, (float)field[player].lastTime);
				dynamic red = game.Component("Results/Grid/Row " + (player + 1) + "/Name", "UILabel").color;
				// The player's row is drawn with a red component of 160/255. Another row, row 2
				// when the player is first and row 1 otherwise, uses 65/255.
				Assert.Equal(160, (int)Math.Round((float)red.r * 255f));
				Assert.Equal(65, (int)Math.Round((float)game.Component("Results/Grid/Row " + (player == 0 ? 2 : 1) + "/Name", "UILabel").color.r * 255f));
				Assert.Equal("Row " + (player + 1), (string)game.Component("Results/Grid", "UICenterOnChild").centeredObject.name);
			}
		}

		[Fact]
		public void TheCareerMovesOnAndContinueOpensNextRaceOrAtTheEventsEndItsStandingsWithPoints()
		{
			// King of the Valleys 1, then 2, which ends the event; the next is KOH's long Outer Limits.
			using (Game game = Career.Race(1, 5))
			{
				game.Run(Career.Finish);
				// Finishing race 5 moves the saved race to 6.
				Assert.Equal(6, game.PrefInt("Season1"));
				game.Run("tap Continue");
				Assert.Equal(new[] { "Regular Race/Next Race" }, game.Screen("Finished Career").Keys);

				game.Run("tap \"Next Race\"\nwait 0.3");
				Assert.Equal("King_of_the_Valleys_2(Clone)", Race.Spawned(game));
				float you = game.PrefFloat("YouEventTime");
				game.Run("tap Go\nwait 4.6\n" + Career.Finish + "\ntap Continue");
				Assert.Equal(7, game.PrefInt("Season1"));
				var rows = Career.Rows(game, "Event End/Grid");
				string[] names = Career.Field(game).Select(driver => (string)driver.name).ToArray();
				Assert.Equal(names.Select(name => name.ToUpper()), rows.Select(row => row["Name"]));
				float[] totals = names.Select(name => game.PrefFloat(name + "EventTime")).ToArray();
				// The event total is the player's earlier total plus this race's points and time,
				// compared to three decimals.
				Assert.Equal(you + (int)game.Static("GameManager", "points") + (float)game.Static("GameManager", "time"), game.PrefFloat("YouEventTime"), 3);
				float mult = 900f / (totals[20] - totals[0]);
				for (int i = 0; i < 21; i++)
				{
					// The leader scores 1000 and the last driver 100. Each other driver gets 100
					// plus their gap to the last total times 900/(last − first), truncated.
					// Example: first 300, last 390, own 345 gives mult 10 and (390 − 345) × 10 +
					// 100 = 550.
					int points = i == 0 ? 1000 : i == 20 ? 100 : (int)((totals[20] - totals[i]) * mult) + 100;
					Assert.Equal("TIME: " + game.Call("Utilities", "CalcTimeString", totals[i]), rows[i]["Time"]);
					Assert.Equal(points, Career.Points(rows[i]));
					// The standings' points are also stored as each driver's SeasonPoints.
					Assert.Equal(points, game.PrefInt(names[i] + "SeasonPoints"));
					if (i > 0)
						Assert.True(totals[i] >= totals[i - 1]);
				}

				game.Run("tap \"Next Event\"\nwait 0.3");
				Assert.Equal("Outer_Limits_Long(Clone)", Race.Spawned(game));
				// Starting the next event zeroes the player's event total.
				Assert.Equal(0f, game.PrefFloat("YouEventTime"));
				Assert.Contains("UI Root/Begin/Go", game.Look().Keys);
			}
		}

		[Fact]
		public void RestartRollsTheEventTotalsAndOnAFinalTheSeasonTotalsAndTheCareerBackAndRunsTheRaceAgain()
		{
			using (Game game = Career.Race(1, 2, ("Glen MarrowEventTime", 170f), ("Glen MarrowSeasonPoints", 500)))
			{
				game.Run(Career.Finish);
				// Adding this race to the saved 170 s gives more than 330. The CPU times above are
				// at least about 161.33 s, so the total is at least about 331.33.
				Assert.True(game.PrefFloat("Glen MarrowEventTime") > 330f);
				game.Run("tap Restart\nwait 0.3");
				Assert.Equal(170f, game.PrefFloat("Glen MarrowEventTime"));
				// Restart keeps the career at race 2 rather than moving on.
				Assert.Equal(2, game.PrefInt("Season1"));
				Assert.Equal("Stampede_2(Clone)", Race.Spawned(game));
				Assert.DoesNotContain(game.Look().Keys, path => path.Contains("Finished Career"));

				game.Run("tap Go\nwait 4.6\n" + Career.Finish + "\ntap Continue");
				// Stampede 2 ends the event, so Continue adds its points to the saved 500.
				Assert.True(game.PrefInt("Glen MarrowSeasonPoints") > 500);
				game.Run("tap Restart\nwait 0.3");
				Assert.Equal(170f, game.PrefFloat("Glen MarrowEventTime"));
				// Restarting after the event's end also takes the event's points back off
				// SeasonPoints.
				Assert.Equal(500, game.PrefInt("Glen MarrowSeasonPoints"));
				Assert.Equal(2, game.PrefInt("Season1"));
				Assert.Equal("Stampede_2(Clone)", Race.Spawned(game));
				Assert.Contains("UI Root/Begin/Go", game.Look().Keys);
			}
		}

		[Fact]
		public void SeasonOneEndsWithTheSummedStandingsThePlayersPlaceRecordedAndTheModifiedUnlockedAndShown()
		{
			// Outer Limits Long ends Season 1; the player leads the season going in.
			using (Game game = Career.Race(1, 7, ("YouSeasonPoints", 3000), ("Glen MarrowSeasonPoints", 2500)))
			{
				game.Run(Career.Finish + "\ntap Continue");
				Assert.Equal(2, game.PrefInt("CurrentSeason"));
				// The new season begins, and Season1 goes back to its first race.
				Assert.Equal(1, game.PrefInt("Season1"));
				Dictionary<string, int> won = Career.Rows(game, "Season End/Event Grid").ToDictionary(row => row["Name"], Career.Points);
				var season = Career.Rows(game, "Season End/Season Grid");
				Assert.Equal("YOU", season[0]["Name"]);
				// Season points are the saved totals plus the points won in this event's
				// standings.
				Assert.Equal(3000 + won["YOU"], Career.Points(season[0]));
				Assert.Equal(2500 + won["GLEN MARROW"], Career.Points(season.Single(row => row["Name"] == "GLEN MARROW")));
				// The season grid must already be sorted by points, highest first.
				Assert.Equal(season.Select(Career.Points).OrderByDescending(points => points), season.Select(Career.Points));

				string shown = game.Run("tap \"End Season\"\nwait 0.1");
				Assert.Contains("gpgs: unlockAchievement YOUR_ACHIEVEMENT_ID_SEASON_1_IN_FIRST", shown);
				Assert.Contains("scene: Vehicle Unlock", shown);
				Assert.Equal(1, game.PrefInt("Season1Place"));
				// Ending the season clears the player's season points and event time.
				Assert.Equal(0, game.PrefInt("YouSeasonPoints"));
				Assert.Equal(0f, game.PrefFloat("YouEventTime"));
				Assert.False((bool)game.Static("GameManager", "isFinalOfSeries"));
				Assert.Equal(1, game.PrefInt("ModifiedUnlock"));
				Assert.Equal(new[] { "UI Root/MODIFIED", "UI Root/Main Menu" }, game.Look().Keys);
				Assert.Equal("Vehicle Holder", (string)game.Find("Modified(Clone)").transform.parent.name);

				shown = game.Run("tap \"Main Menu\"\nwait 0.3");
				// The Loading scene is loaded before MainMenu.
				Assert.True(shown.IndexOf("scene: Loading") < shown.IndexOf("scene: MainMenu"));
				Assert.Contains("UI Root/Main/Career", game.Look().Keys);
			}
		}

		[Fact]
		public void WinningSeasonThreeAfterTheOthersCompletesItUnlocksTheTwoSeaterAndHelmetCamAndSkipsAKnownBuggy()
		{
			// The saved prefs give first place in seasons 1 and 2, the Stock and RockBuggy
			// unlocks, and 9000 season points going into the final race.
			using (Game game = Career.Race(3, 21, ("Season1Place", 1), ("Season2Place", 1), ("StockUnlock", 1), ("RockBuggyUnlock", 1), ("YouSeasonPoints", 9000)))
			{
				string shown = game.Run(Career.Finish + "\ntap Continue");
				Assert.Contains("CompleteSeason3KOHInFirst", shown);
				shown = game.Run("tap \"End Season\"\nwait 0.3");
				Assert.Contains("CompleteSeason3InFirst", shown);
				// RockBuggyUnlock is already set, so no Vehicle Unlock scene is loaded.
				Assert.DoesNotContain("scene: Vehicle Unlock", shown);
				Assert.True(shown.IndexOf("scene: Loading") < shown.IndexOf("scene: MainMenu"));
				Assert.Equal(1, game.PrefInt("Season3Place"));
				Assert.Equal(1, game.PrefInt("Season3Completed"));
				Assert.Equal(1, game.PrefInt("SXS2Unlock"));
				Assert.Equal(1, game.PrefInt("FPVUnlocked"));
				// After the last season, CurrentSeason goes back to 1.
				Assert.Equal(1, game.PrefInt("CurrentSeason"));

				game.Run("tap Options\nwait 0.1");
				Dictionary<string, string> screen = game.Screen("General Panel");
				Assert.Contains("Pro Mode Row/Pro Mode Value", screen.Keys);
				// With FPVUnlocked set, the options' general panel lists a Helmet Cam row.
				Assert.Contains("Helmet Cam Row/Helmet Cam Value", screen.Keys);
			}
		}
	}
}
