// The career screen of the menu: the season's races and its next race, the choice of season once
// all three are finished, and the season reset.
using System.Collections.Generic;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test starts a fresh Game, waits 4 s for the menu, writes progress through SaveManager
	/// or PlayerPrefs, then taps into the career screen and reads it back through Screen, Static
	/// and Component.
	/// </summary>
	public class MenuCareerTests
	{
		[Fact]
		public void CareerScreenShowsTheSeasonItsFinishedRacesAndTheNextOne()
		{
			using (Game game = new Game())
			{
				game.Run("wait 4");
				// Season 2, four races done: the next is Badlands 1, raced in the Modified.
				game.Call("SaveManager", "SetCurrentSeason", 2);
				// With season 2 progress at 5, the grid below expects Badlands 1 as the current
				// race: card index 3 carries its completion sticker, card index 4 is lit in onText
				// and holds the circle, and card index 5 stays in offText.
				game.Call("SaveManager", "SetSeason2", 5);
				// The stored tuning is read back below as a front left spring of 400 once the
				// career screen has applied it to the selected truck.
				game.Call("SaveManager", "SetTuning", 2, 1, 1, 800f, 20f, 600f, 30f);
				game.Run("tap Continue\ntap Career\nwait 0.1");
				Dictionary<string, string> screen = game.Screen("Career Screen");
				Assert.Equal("BADLANDS 1", screen["Season Grid/Current Race"]);
				Assert.Contains("Season Grid/Season 2 Races/Wrecking_Ball_Long/Name", screen.Keys);
				// Only the current season's race list and event header may be on screen, so the
				// Season 1 and Stampede entries must be absent.
				Assert.DoesNotContain("Season Grid/Season 1 Races/Stampede_1/Name", screen.Keys);
				Assert.Contains("Season Grid/Event/Badlands", screen.Keys);
				Assert.DoesNotContain("Season Grid/Event/Stampede", screen.Keys);
				Assert.Contains("BADLANDS 1", screen["Next Race Ticker"]);
				Assert.Contains("MODIFIED", screen["Season Ticker"]);

				dynamic display = game.Component("Season Grid", "SeasonStatusDisplay");
				Assert.True((bool)display.season2[3].completionSticker.gameObject.activeSelf);
				Assert.False((bool)display.season2[4].completionSticker.gameObject.activeSelf);
				Assert.Equal(display.onText, display.season2[4].thingsToShade[1].color);
				Assert.Equal(display.offText, display.season2[5].thingsToShade[1].color);
				Assert.Equal(display.season2[4].transform.position, display.circle.position);

				Assert.Equal("Badlands", game.Static("GameManager", "SelectedLevel").ToString());
				Assert.Equal(1, (int)game.Static("GameManager", "SelectedTrack"));
				Assert.Equal("Modified(Clone)", ((dynamic)game.Static("VehicleManager", "CurrentVehicle")).name);
				Assert.Equal(400f, (float)game.Component("Front Left Suspension", "UnityEngine.ConfigurableJoint").linearLimit.spring);

				dynamic line = game.Component("Season 2 Races/Connector", "UnityEngine.LineRenderer");
				// The connector joins all fourteen season 2 cards, so its last point (index 13)
				// sits on the x of card index 13.
				Assert.Equal(14, (int)line.positionCount);
				Assert.Equal(display.season2[13].transform.position.x, (float)line.GetPosition(13).x);
			}
		}

		[Fact]
		public void AfterAllThreeSeasonsTheChosenSeasonStartsAtItsFirstRaceWithClearStandings()
		{
			using (Game game = new Game())
			{
				game.Run("wait 4");
				for (int season = 1; season <= 3; season++)
					game.Call("SaveManager", "SetSeasonFirsts", season, season);
				// With every season finished and the just-completed flag set, opening Career must
				// show the season choice instead of the grid.
				game.Call("SaveManager", "SetSeason3JustCompleted", true);
				game.Call("SaveManager", "SetCurrentSeason", 1);
				game.Call("SaveManager", "SetSeason1", 7);
				// Back from the last race, the standings still hold the field.
				((dynamic)game.Static("CpuRaceResults", "MasterDriverList")).AddRange((dynamic)game.Call("CpuRaceResults", "CreateDriverList"));
				// These standings entries must already read zero when the choice appears, before
				// any season is picked.
				game.Call("UnityEngine.PlayerPrefs", "SetInt", "Glen MarrowSeasonPoints", 40);
				game.Call("UnityEngine.PlayerPrefs", "SetFloat", "Glen MarrowEventTime", 300f);

				game.Run("tap Continue\ntap Career");
				Assert.Contains("Choose Season/Message", game.Screen("Career Screen").Keys);
				Assert.Equal(0, game.PrefInt("Glen MarrowSeasonPoints"));
				Assert.Equal(0f, game.PrefFloat("Glen MarrowEventTime"));

				// Picking Season 3 starts it at race 1 (Stampede 1), stores CurrentSeason 3 and
				// Season3 1, clears the flag and swaps in the Unlimited truck.
				game.Run("tap \"Season 3\"\nwait 0.1");
				Dictionary<string, string> screen = game.Screen("Career Screen");
				Assert.DoesNotContain("Choose Season/Message", screen.Keys);
				Assert.Contains("Season Grid/Season 3 Races/Backdoor_Long/Name", screen.Keys);
				Assert.Equal("STAMPEDE 1", screen["Season Grid/Current Race"]);
				Assert.Equal(3, game.PrefInt("CurrentSeason"));
				Assert.Equal(1, game.PrefInt("Season3"));
				Assert.Equal(0, game.PrefInt("Season3JustCompleted"));
				Assert.Equal("Unlimited(Clone)", ((dynamic)game.Static("VehicleManager", "CurrentVehicle")).name);
			}
		}

		[Fact]
		public void ResetSeasonAsksAndYesClearsTheStandingsAndStartsTheSeasonAgain()
		{
			using (Game game = new Game())
			{
				game.Run("wait 4");
				// Season 1 progress of 3 gives Badlands 1 as the current race, so the later Yes
				// can be seen sending it back to Stampede 1.
				game.Call("SaveManager", "SetSeason1", 3);
				game.Call("UnityEngine.PlayerPrefs", "SetInt", "YouSeasonPoints", 25);
				game.Call("UnityEngine.PlayerPrefs", "SetInt", "Dana WhitcombeSeasonPoints", 30);
				game.Run("tap Continue\ntap Career\ntap \"Reset Season\"");
				Assert.Contains("Reset Message/Message", game.Screen("Career Screen").Keys);
				game.Run("tap \"Reset Message/No\"");
				Assert.DoesNotContain("Reset Message/Message", game.Screen("Career Screen").Keys);
				// A dialog left open when leaving by Back must not come back when the career
				// screen is opened again.
				game.Run("tap \"Reset Season\"\ntap Back\ntap Career");
				Assert.DoesNotContain("Reset Message/Message", game.Screen("Career Screen").Keys);
				Assert.Equal("BADLANDS 1", game.Screen("Career Screen")["Season Grid/Current Race"]);

				// Yes sets the season progress back to 1 and zeroes both drivers' season points
				// without falling into the season choice.
				game.Run("tap \"Reset Season\"\ntap \"Reset Message/Yes\"\nwait 0.1");
				Dictionary<string, string> screen = game.Screen("Career Screen");
				Assert.DoesNotContain("Reset Message/Message", screen.Keys);
				Assert.DoesNotContain("Choose Season/Message", screen.Keys);
				Assert.Equal("STAMPEDE 1", screen["Season Grid/Current Race"]);
				Assert.Equal(1, game.PrefInt("Season1"));
				Assert.Equal(0, game.PrefInt("YouSeasonPoints"));
				Assert.Equal(0, game.PrefInt("Dana WhitcombeSeasonPoints"));
			}
		}
	}
}
