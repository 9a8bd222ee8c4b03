// The rules the career's results rest on: the simulated field's times and points, the career's
// wrap from one season to the next (and back on a restart), and each level's length per season.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test builds a fresh Game, sets the static fields a rule reads, runs the game's own code
	/// through reflection and checks the statics, prefs or return values it leaves. The first runs
	/// CpuRaceResults.RunRound on a fresh driver list and checks times, order and points. The
	/// second saves a completed race and then a restart through a SaveCareer component. The third
	/// finds each level's last track from the season enums and compares it with GetLevelLength.
	/// </summary>
	public class CareerRulesTests
	{
		[Fact]
		public void RunRoundSpreadsTheFieldAboveTheBaseTimeSlotsThePlayerByTimeAndScores1000DownTo100()
		{
			using (Game game = new Game())
			{
				game.SetStatic("CareerManager", "BaseTime", 120);
				dynamic field = game.Static("CpuRaceResults", "MasterDriverList");
				field.AddRange((dynamic)game.Call("CpuRaceResults", "CreateDriverList"));
				game.Call("CpuRaceResults", "RunRound", 150f);
				List<dynamic> drivers = ((IEnumerable<dynamic>)field).ToList();
				List<dynamic> rivals = drivers.Where(driver => driver.name != "You").ToList();
				// Rival i must finish between BaseTime plus splits[i] and BaseTime plus one and a
				// half times splits[i]. So rival 0 lands in 121 to 121.5 and rival 19 in 231 to
				// 286.5.
				int[] splits = { 1, 2, 3, 5, 7, 10, 13, 17, 21, 26, 32, 38, 44, 51, 58, 66, 74, 84, 96, 111 };
				Assert.Equal(21, drivers.Count);
				for (int i = 0; i < 20; i++)
					Assert.InRange((float)rivals[i].lastTime, 120f + splits[i], 120f + 1.5f * splits[i]);
				int player = drivers.FindIndex(driver => driver.name == "You");
				// The list is in time order, so the player's index equals the number of rivals
				// faster than 150.
				Assert.Equal(rivals.Count(driver => driver.lastTime < 150f), player);
				Assert.Equal(150f, (float)drivers[player].lastTime);
				// Points fall linearly from 1000 for the fastest to 100 for the slowest and are
				// truncated. With first 121 and last 251, scale is 900/130, and the player at 150
				// gets (int)(101*900/130) + 100 = 799.
				float first = drivers[0].lastTime, last = drivers[20].lastTime, scale = 900f / (last - first);
				for (int i = 0; i < 21; i++)
					Assert.Equal(i == 0 ? 1000 : i == 20 ? 100 : (int)((last - (float)drivers[i].lastTime) * scale) + 100, (int)drivers[i].points);

				// Slower than the whole field, the player comes last, as the results do.
				field.Clear();
				field.AddRange((dynamic)game.Call("CpuRaceResults", "CreateDriverList"));
				// 400 is beyond the slowest rival's upper bound of 286.5.
				game.Call("CpuRaceResults", "RunRound", 400f);
				Assert.Equal("You", (string)field[20].name);
				Assert.Equal(100, (int)field[20].points);
				Assert.Equal(1000, (int)field[0].points);
			}
		}

		[Theory]
		[InlineData(1, 7, 2)]
		[InlineData(2, 14, 3)]
		[InlineData(3, 21, 1)]
		public void SaveCareerWrapsASeasonsLastRaceToTheNextSeasonAsTheSeriesFinalAndARestartBack(int season, int last, int next)
		{
			using (Game game = new Game())
			{
				game.SetStatic("CareerManager", "CareerProgress", season);
				game.SetStatic("CareerManager", "Season" + season + "Progress", last);
				Save(game, true);
				Assert.Equal(next, (int)game.Static("CareerManager", "CareerProgress"));
				Assert.Equal(1, (int)game.Static("CareerManager", "Season" + next + "Progress"));
				Assert.True((bool)game.Static("GameManager", "isFinalOfSeries"));
				Assert.Equal(next, game.PrefInt("CurrentSeason"));
				Assert.Equal(1, game.PrefInt("Season" + season));

				// The restart save works on the state the completed save left behind, so it has to
				// come second.
				Save(game, false);
				Assert.Equal(season, (int)game.Static("CareerManager", "CareerProgress"));
				Assert.Equal(last, game.PrefInt("Season" + season));
				Assert.Equal(1, game.PrefInt("Season" + next));
				Assert.Equal(season, game.PrefInt("CurrentSeason"));
			}
		}

		/// <summary>What SaveCareer saves for a completed (or else a restarted) race.</summary>
		static void Save(Game game, bool completed)
		{
			dynamic go = Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "Save Career");
			object save = go.AddComponent(game.Type("SaveCareer"));
			save.GetType().GetField(completed ? "thisRaceCompleted" : "thisRaceRestarted").SetValue(save, true);
			// Save is non-public, so it is invoked by reflection once the flag has been set.
			save.GetType().GetMethod("Save", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(save, null);
		}

		[Fact]
		public void EachLevelsLengthInACareerSeasonIsTheLastTrackTheSeasonRacesThere()
		{
			using (Game game = new Game())
			{
				game.SetStatic("GameManager", "SelectedGameMode", 0);
				for (int season = 1; season <= 3; season++)
				{
					game.SetStatic("CareerManager", "CareerProgress", season);
					Dictionary<string, int> lastTrack = new Dictionary<string, int>();
					// The first enum name is skipped. Later names overwrite earlier ones, so each
					// level keeps the number of the last race named for it. Names starting with
					// King count as England.
					foreach (string race in Enum.GetNames(game.Type("Season" + season)).Skip(1))
					{
						string[] words = race.Split('_');
						if (Enum.IsDefined(game.Type("KOH"), race))
							lastTrack["KOH"] = (int)Enum.Parse(game.Type("KOH"), race);
						else
							lastTrack[words[0] == "King" ? "England" : words[0]] = int.Parse(words[words.Length - 1]);
					}
					Assert.Equal(4, lastTrack.Count);
					foreach (KeyValuePair<string, int> level in lastTrack)
					{
						game.SetStatic("GameManager", "SelectedLevel", (int)Enum.Parse(game.Type("Levels"), level.Key));
						Assert.Equal(level.Value, (int)game.Call("GameManager", "GetLevelLength"));
					}
				}
			}
		}
	}
}
