// The main menu: navigation between the screens, the general settings, the touch controls, the
// unlock everything dialogs, the news ticker and the service buttons.
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Extension helpers on Game shared by the menu tests; Pref and PrefInt read preferences
	/// through Call, which picks the first GetString or GetInt that takes one argument.
	/// </summary>
	static class Menu
	{
		public static string Pref(this Game game, string key)
		{
			return (string)game.Call("UnityEngine.PlayerPrefs", "GetString", key);
		}

		public static int PrefInt(this Game game, string key)
		{
			return (int)game.Call("UnityEngine.PlayerPrefs", "GetInt", key);
		}

		/// <summary>What `look` shows below the object, keyed by the path below it.</summary>
		public static Dictionary<string, string> Screen(this Game game, string under)
		{
			// Keys are cut after the first occurrence of under plus a slash, so "UI
			// Root/Main/News" under "Main" becomes "News"; lines without that segment are dropped,
			// and a later duplicate key overwrites an earlier one.
			Dictionary<string, string> shown = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> line in game.Look(under))
			{
				int at = line.Key.IndexOf(under + "/");
				if (at >= 0)
					shown[line.Key.Substring(at + under.Length + 1)] = line.Value;
			}
			return shown;
		}

		public static string Mode(this Game game)
		{
			// The enum value by its name, such as Career or TimeTrials.
			return game.Static("GameManager", "SelectedGameMode").ToString();
		}
	}

	public class MenuTests
	{
		[Fact]
		public void ScreensSwitchAndEachModeShowsOnlyItsItems()
		{
			using (Game game = new Game())
			{
				// Nine seconds in, the intro welcome still shows; by fourteen seconds it has given
				// way to the main menu.
				game.Run("wait 4\nwait 5");
				Assert.Contains("Intro/Welcome", game.Screen("UI Root").Keys);
				game.Run("wait 5");
				Dictionary<string, string> screen = game.Screen("UI Root");
				Assert.DoesNotContain("Intro/Welcome", screen.Keys);
				Assert.Contains("Main/Time Trials", screen.Keys);

				// In career mode the setup screen offers only the way back to career and no time
				// trial race button; time trials shows the opposite.
				game.Run("tap Career\ntap Tune");
				Assert.Equal("Career", game.Mode());
				screen = game.Screen("Setup Screen");
				Assert.Contains("Back To Career", screen.Keys);
				Assert.DoesNotContain("Back To Vehicles", screen.Keys);
				Assert.DoesNotContain("Track Select/Track Details/Race Time Trial", screen.Keys);

				game.Run("tap \"Back To Career\"\ntap Back\ntap \"Time Trials\"\ntap Next");
				Assert.Equal("TimeTrials", game.Mode());
				screen = game.Screen("Setup Screen");
				Assert.Contains("Back To Vehicles", screen.Keys);
				Assert.Contains("Track Select/Track Details/Race Time Trial", screen.Keys);
				Assert.DoesNotContain("Back To Career", screen.Keys);

				game.Run("tap \"Back To Vehicles\"\ntap Back\ntap Options\ntap Controls");
				screen = game.Screen("Options Screen");
				Assert.Contains("Controls Panel/Layout", screen.Keys);
				Assert.DoesNotContain("General Panel/Music Value", screen.Keys);
				// The selected tab's label takes a colour of its own; once General is chosen,
				// Controls and Credits share the unselected colour.
				Assert.NotEqual(game.Component("Controls/Text", "UILabel").color, game.Component("General/Text", "UILabel").color);
				game.Run("tap General");
				Assert.Contains("General Panel/Music Value", game.Screen("Options Screen").Keys);
				Assert.Equal(game.Component("Controls/Text", "UILabel").color, game.Component("Credits/Text", "UILabel").color);
			}
		}

		[Fact]
		public void RaceButtonsAskForTheirScenesTheCareerOneAfterItsDelay()
		{
			using (Game game = new Game())
			{
				game.Run("wait 4\ntap Continue\ntap Career");
				// On a fresh save the career race asks for Tutorial1, but only after a delay of at
				// most half a second.
				Assert.DoesNotContain("Tutorial1", game.Run("tap \"Race Career\""));
				Assert.Contains("Tutorial1", game.Run("wait 0.5"));
			}
			using (Game game = new Game())
			{
				// With the tutorial marked as shown, a career race after a time trial and a return
				// to the menu must ask for Master Level and not the menu scene.
				game.Call("SaveManager", "SetTutorialShown");
				game.Run("wait 4\ntap Continue\ntap \"Time Trials\"\ntap Next\ntap \"Race Time Trial\"\nwait 0.3\ntap \"Main Menu\"\nwait 3\ntap Career");
				string shown = game.Run("tap \"Race Career\"\nwait 3");
				Assert.Contains("scene: Master Level", shown);
				Assert.DoesNotContain("scene: MainMenu", shown);
			}
			// The time trial race must print Loading within the same tap.
			using (Game game = new Game())
				Assert.Contains("Loading", game.Run("wait 4\ntap Continue\ntap \"Time Trials\"\ntap Next\ntap \"Race Time Trial\""));
		}

		[Fact]
		public void GeneralSettingsShowTheirValuesAreSavedAndComeBack()
		{
			string data;
			using (Game game = new Game())
			{
				data = game.Data;
				game.Run("wait 4\ntap Continue\ntap Options");
				Dictionary<string, string> screen = game.Screen("General Panel");
				// These are the defaults on a fresh save; the pro mode row stays hidden until
				// Season 3 is completed.
				Assert.Equal("50%", screen["Music Value"]);
				Assert.Equal("100%", screen["SFX Value"]);
				Assert.Equal("HI", screen["Graphics Value"]);
				Assert.DoesNotContain("Pro Mode Row/Pro Mode Value", screen.Keys);

				game.Run("slide Music 0.3\nslide Graphics 0");
				screen = game.Screen("General Panel");
				Assert.Equal("30%", screen["Music Value"]);
				Assert.Equal("LO", screen["Graphics Value"]);
				Assert.Equal(0.3f, (float)game.Component("Menu Music", "UnityEngine.AudioSource").volume);
				// Each slide is written to Options at once: music is the first field and SFX the
				// second, and the music slider also sets the menu music volume.
				Assert.Equal("0.3,1,0,0,0,0,0", game.Pref("Options"));
				game.Run("slide SFX 0.6\ntap Back");
				Assert.Equal(0.6f, (float)game.Static("GameManager", "SFX"));
				Assert.Equal("0.3,0.6,0,0,0,0,0", game.Pref("Options"));

				// The helmet cam row comes with its unlock, the pro mode row only after Season 3.
				game.Call("SaveManager", "SetFPVUnlocked");
				game.Run("tap Options");
				screen = game.Screen("General Panel");
				Assert.Equal("OFF", screen["Helmet Cam Row/Helmet Cam Value"]);
				Assert.DoesNotContain("Pro Mode Row/Pro Mode Value", screen.Keys);
			}
			using (Game later = new Game(data))
			{
				later.Run("wait 4");
				// Season 3 completion, set in the later start, brings up the pro mode row, and
				// sliding it to 1 turns GameManager.ProMode On.
				later.Call("SaveManager", "SetSeason3Completed");
				later.Run("tap Continue\ntap Options");
				Dictionary<string, string> screen = later.Screen("General Panel");
				Assert.Equal("30%", screen["Music Value"]);
				Assert.Equal("60%", screen["SFX Value"]);
				Assert.Equal("LO", screen["Graphics Value"]);
				Assert.Equal("OFF", screen["Pro Mode Row/Pro Mode Value"]);
				Assert.Equal("OFF", screen["Helmet Cam Row/Helmet Cam Value"]);
				later.Run("slide \"Pro Mode\" 1");
				Assert.Equal("ON", later.Screen("General Panel")["Pro Mode Row/Pro Mode Value"]);
				Assert.Equal("On", later.Static("GameManager", "ProMode").ToString());
			}
		}

		[Fact]
		public void ControlButtonsCycleEveryLayoutAndHandAndAreKept()
		{
			string data;
			// Five layouts per hand: five Layout taps return to Split and two Hand taps return to
			// Right, so the loops end where they began.
			string[] layouts = { "Split", "Side By Side", "Bottom", "Stacked", "Devs Choice" };
			using (Game game = new Game())
			{
				data = game.Data;
				game.Run("wait 4\ntap Continue\ntap Options\ntap Controls");
				foreach (string hand in new[] { "Right", "Left" })
				{
					foreach (string layout in layouts)
					{
						Dictionary<string, string> screen = game.Screen("Controls Panel");
						string set = layout + " " + hand + "(Clone)/";
						Assert.Contains(set + "Throttle", screen.Keys);
						Assert.Contains(set + "Brake", screen.Keys);
						// The ticker shows Devs Choice as DEVSCHOICE, hence the replace.
						Assert.Contains(layout.ToUpper().Replace("DEVS ", "DEVS"), screen["Layout Ticker"]);
						Assert.Contains(hand.ToUpper(), screen["Hand Ticker"]);
						game.Run("tap Layout");
					}
					game.Run("tap Hand");
				}
				// One more Layout tap and one more Hand tap leave Side By Side Left, which the
				// later start must restore from the saved Options.
				game.Run("tap Layout\ntap Hand\ntap Back");
				Assert.Equal("0.5,1,1,1,1,0,0", game.Pref("Options"));
				// Shown again, the panel holds one set of controls.
				game.Run("tap Options\ntap Controls");
				// Reopening the panel must not pile up control sets, so exactly one child may end
				// in (Clone).
				Assert.Single(((System.Collections.IEnumerable)game.Find("Controls Panel").transform).Cast<dynamic>(), child => ((string)child.name).EndsWith("(Clone)"));
			}
			using (Game later = new Game(data))
			{
				later.Run("wait 4\ntap Continue\ntap Options\ntap Controls");
				Assert.Contains("Side By Side Left(Clone)/Throttle", later.Screen("Controls Panel").Keys);
			}
		}

		[Fact]
		public void OfflineTheUnlockAndServiceButtonsHide()
		{
			using (Game game = new Game())
			{
				// No web base is given, so the online buttons stay hidden while News still shows.
				game.Run("wait 4\ntap Continue");
				Dictionary<string, string> screen = game.Screen("Main");
				Assert.Contains("News", screen.Keys);
				Assert.DoesNotContain("Unlock Everything", screen.Keys);
				Assert.DoesNotContain("Achievements", screen.Keys);
				Assert.DoesNotContain("Leaderboards", screen.Keys);
			}
		}

		[Fact]
		public void OnlineUnlockEverythingAsksAndTheUnpaidPurchaseFails()
		{
			using (WebServer web = new WebServer())
			using (Game game = new Game(null, web.Base))
			{
				// The local web server's base goes in as GAME_WEB, and with it the unlock button
				// shows.
				game.Run("wait 4\ntap Continue\ntap \"Unlock Everything\"");
				Dictionary<string, string> screen = game.Screen("Main");
				Assert.Contains("Unlock Dialog/Question", screen.Keys);
				Assert.DoesNotContain("Unlock Dialog/Restore", screen.Keys);
				game.Run("tap \"Unlock Dialog/No\"");
				Assert.DoesNotContain("Unlock Dialog/Question", game.Screen("Main").Keys);

				// Yes asks for the purchase; with nothing paid, the failure message shows at once
				// with no waiting message and is gone within 3 s, leaving the vehicle and level
				// unlocks as on a fresh save.
				Assert.Contains("iap: purchase unlock_everything", game.Run("tap \"Unlock Everything\"\ntap \"Unlock Dialog/Yes\""));
				screen = game.Screen("Main");
				Assert.Contains("Unlock Failure/Message", screen.Keys);
				Assert.DoesNotContain("Unlock Waiting/Message", screen.Keys);
				game.Run("wait 3");
				Assert.DoesNotContain("Unlock Failure/Message", game.Screen("Main").Keys);
				Assert.Equal(0, game.PrefInt("ModifiedUnlock"));
				Assert.Equal(1, game.PrefInt("StampedeUnlocks"));
			}
		}

		[Fact]
		public void OnIPhoneRestoreFindsNothingAndTimesOut()
		{
			using (WebServer web = new WebServer())
			using (Game game = new Game(null, web.Base, "IPhonePlayer"))
			{
				// On the IPhonePlayer platform the dialog has Restore; the waiting message still
				// shows at 19.5 s and has been replaced by the time-out message by 20.5 s.
				game.Run("wait 4\ntap Continue\ntap \"Unlock Everything\"");
				Assert.Contains("iap: restore", game.Run("tap Restore"));
				game.Run("wait 19.5");
				Assert.Contains("Unlock Waiting/Message", game.Screen("Main").Keys);
				game.Run("wait 1");
				Dictionary<string, string> screen = game.Screen("Main");
				Assert.Contains("Restore Time Out/Message", screen.Keys);
				Assert.DoesNotContain("Unlock Waiting/Message", screen.Keys);
				game.Run("wait 3");
				Assert.DoesNotContain("Restore Time Out/Message", game.Screen("Main").Keys);
				Assert.Equal(0, game.PrefInt("SXS4Unlock"));
			}
		}

		[Fact]
		public void OnlineUnlockEverythingHidesOnceAllIsUnlocked()
		{
			using (WebServer web = new WebServer())
			using (Game game = new Game(null, web.Base))
			{
				game.Run("wait 4");
				// With the listed vehicles unlocked, the listed levels at 6, Season 3 and the
				// helmet cam done, the unlock button hides while Achievements stays.
				foreach (string vehicle in new[] { "Modified", "Unlimited", "RockBuggy", "SXS2", "SXS4" })
					game.Call("UnityEngine.PlayerPrefs", "SetInt", vehicle + "Unlock", 1);
				foreach (string level in new[] { "Stampede", "Badlands", "England", "KOH" })
					game.Call("UnityEngine.PlayerPrefs", "SetInt", level + "Unlocks", 6);
				game.Call("SaveManager", "SetSeason3Completed");
				game.Call("SaveManager", "SetFPVUnlocked");
				game.Run("tap Continue");
				Dictionary<string, string> screen = game.Screen("Main");
				Assert.DoesNotContain("Unlock Everything", screen.Keys);
				Assert.Contains("Achievements", screen.Keys);
			}
		}

		[Fact]
		public void NewsTickerScrollsIntoTheNextItemAndTapOpensTheCurrentLink()
		{
			using (Game game = new Game())
			{
				game.Run("wait 4\ntap Continue");
				string before = game.Component("News", "UILabel").text;
				// The label runs the items together with a tap hint between them, and the first
				// tap opens the first item's link.
				Assert.Contains("TWENTY RIVALS.  - TAP FOR MORE INFO... -  BEAT THE GOLD TIME", before);
				Assert.Contains("open: http://news.example/season", game.Run("tap News"));
				game.Run("wait 1");
				string after = game.Component("News", "UILabel").text;
				// After one second the text has scrolled 29 to 32 characters, measured by finding
				// the new text's first 20 characters in the old text; a second later the second
				// item is current.
				Assert.InRange(before.IndexOf(after.Substring(0, 20)), 29, 32);
				game.Run("wait 1");
				Assert.Contains("open: http://news.example/gold", game.Run("tap News"));
			}
		}

		[Fact]
		public void OnlineServiceButtonsOpenTheSignInPanelWhoseYesSignsIn()
		{
			using (WebServer web = new WebServer())
			using (Game game = new Game(null, web.Base))
			{
				game.Run("wait 4\ntap Continue\ntap Achievements");
				Assert.Contains("Sign In Panel/Question", game.Screen("Sign In").Keys);
				// No closes the panel without signing in or storing WantsGPGS; Yes signs in and
				// stores WantsGPGS 1, and a further tap on Leaderboards prints showLeaderboards.
				Assert.DoesNotContain("gpgs: authenticate", game.Run("tap \"Sign In Panel/No\""));
				Assert.DoesNotContain("Sign In Panel/Question", game.Screen("Sign In").Keys);
				Assert.False((bool)game.Call("UnityEngine.PlayerPrefs", "HasKey", "WantsGPGS"));

				game.Run("tap Leaderboards");
				Assert.Contains("gpgs: authenticate", game.Run("tap \"Sign In Panel/Yes\""));
				Assert.DoesNotContain("Sign In Panel/Question", game.Screen("Sign In").Keys);
				Assert.Equal(1, game.PrefInt("WantsGPGS"));
				Assert.Contains("gpgs: showLeaderboards", game.Run("tap Leaderboards"));
			}
		}
	}
}
