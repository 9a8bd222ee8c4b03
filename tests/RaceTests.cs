// The race: loading it, its flow from the begin panel to the finish, and the test helper that
// enters a time trial as the menu's Race button does.
using System.Linq;
using System.Reflection;
using Xunit;

namespace Tests
{
	/// <summary>Enters a time trial as the menu does.</summary>
	static class Race
	{
		/// <summary>Boots to the menu, which restores this track and truck as the last played,
		/// and picks time trials as the menu's game mode buttons do.</summary>
		public static Game Menu(int level = 1, int track = 1, int vehicle = 0)
		{
			// A new Game boots from the splash screen, so the saved choices below are in place
			// before the menu reads them.
			Game game = new Game();
			// The arguments are level, track, vehicle and paint, saved in that order as
			// "LastLevelPlayed", for example "5,3,0,1".
			game.Call("SaveManager", "SetLastLevelAndTruckPlayed", level, track, vehicle, 1);
			// Four seconds cover the splash and bring up the main menu.
			game.Run("wait 4");
			// Mode 1 is time trials, as the menu's buttons would set it.
			game.SetStatic("GameManager", "SelectedGameMode", 1);
			return game;
		}

		/// <summary>What the time trials' Race button (LoadGameplay) does, without the menu's
		/// vehicle screen, which sends a locked vehicle back to Stock.</summary>
		public static Game Load(Game game)
		{
			game.SetStatic("GameManager", "isFromGameplay", false);
			// LoadLevel is looked up with its exact string parameter, because the game's types are
			// reached only through game.Type. The Loading scene then goes on to the race scene.
			game.Type("UnityEngine.Application").GetMethod("LoadLevel", new[] { typeof(string) }).Invoke(null, new object[] { "Loading" });
			return game;
		}

		/// <summary>The race scene loaded and begun, on the begin panel.</summary>
		public static Game Enter(int level = 1, int track = 1)
		{
			Game game = Load(Menu(level, track));
			// 0.3 s lets the Loading scene hand over and the begin panel appear with its Go
			// button.
			game.Run("wait 0.3");
			return game;
		}

		/// <summary>Go, and the countdown runs out: the race runs.</summary>
		public static Game Run(int level = 1, int track = 1)
		{
			Game game = Enter(level, track);
			// The countdown shows 3 at 0.5 s and 2 at 1.5 s; by 4.6 s the recover button is up and
			// the race runs.
			game.Run("tap Go\nwait 4.6");
			return game;
		}

		/// <summary>The digits the HUD shows under that group, in order.</summary>
		public static string Digits(Game game, string group)
		{
			// The digits come out in the order that Look returns the group's labels.
			return string.Concat(game.Look(group).Values);
		}

		public static string Spawned(Game game)
		{
			// The track prefab is spawned as the first child of ActiveLevel, so its clone name,
			// such as "Stampede_1(Clone)", tells which track was loaded.
			return game.Find("ActiveLevel").transform.GetChild(0).name;
		}

		public static void Fire(Game game, string eventName, params object[] args)
		{
			// The event raisers are non-public statics, so reflection must ask for NonPublic |
			// Static; args are passed through unchanged, such as a wheel number.
			game.Type("EventManager").GetMethod(eventName, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
		}
	}

	public class RaceTests
	{
		[Fact]
		public void TheRaceLoadsBehindATipAndMainMenuGoesBackThroughTheLoadingScene()
		{
			using (Game game = Race.Menu())
			{
				// Waiting only 0.03 s catches the Loading scene while its tip is still on screen.
				string shown = game.Run("tap Continue\ntap \"Time Trials\"\ntap Next\ntap \"Race Time Trial\"\nwait 0.03");
				Assert.True(shown.IndexOf("scene: Loading") < shown.IndexOf("scene: Master Level"));
				var screen = game.Look();
				// The tip shown is one of the tips that the content manager loaded.
				Assert.Contains(screen["Loading/Tip"], (System.Collections.Generic.IEnumerable<string>)game.Static("DynamicContentManager", "tipsItems"));
				Assert.Equal("[button]", screen["UI Root/Begin/Go"]);
				game.Run("wait 0.1");
				Assert.DoesNotContain("Loading/Tip", game.Look().Keys);

				shown = game.Run("tap \"Main Menu\"\nwait 0.3");
				Assert.True(shown.IndexOf("scene: Loading") < shown.IndexOf("scene: MainMenu"));
				Assert.Equal("Main", (string)game.Find("Main").name);
				// Going back to the menu leaves no loading label and no begin panel behind.
				Assert.DoesNotContain(game.Look().Keys, path => path.StartsWith("Loading/") || path.Contains("Begin"));
			}
		}

		[Theory]
		[InlineData(4, 5)]
		[InlineData(5, 6)]
		public void LongKohTracksAndTrackSixAskForPatience(int level, int track)
		{
			using (Game game = Race.Menu(level, track))
			{
				// KOHUnlocks counts the unlocked KOH tracks, as BajaUnlocks 8 opens all eight Baja
				// tracks; 6 unlocks KOH 5.
				game.Call("UnityEngine.PlayerPrefs", "SetInt", "KOHUnlocks", 6);
				// 0.07 s is enough to read the tip while the Loading scene still shows.
				Race.Load(game).Run("wait 0.07");
				Assert.Equal("PLEASE BE PATIENT WHILE THIS TRACK LOADS. BE PREPARED FOR A LONG RACE!", game.Look()["Loading/Tip"]);
			}
		}

		[Fact]
		public void BeginSpawnsTheTrackAndTheTruckWithItsSavedTuningAndRecordsTheTrackAsLastPlayed()
		{
			using (Game game = Race.Menu())
			{
				// The track select picks Baja 3, whose suspension was tuned for the stock truck.
				game.SetStatic("GameManager", "SelectedLevel", 5);
				game.SetStatic("GameManager", "SelectedTrack", 3);
				// The arguments are level 5, track 3, vehicle 0, then front stiffness 600, front
				// damping 20, rear stiffness 400 and rear damping 12.
				game.Call("SaveManager", "SetTuning", 5, 3, 0, 600f, 20f, 400f, 12f);
				Race.Load(game).Run("wait 0.3");
				Assert.Equal("Baja_3(Clone)", Race.Spawned(game));
				dynamic truck = game.Find("Stock(Clone)");
				Assert.Equal("Vehicle Holder", (string)truck.transform.parent.name);
				dynamic car = game.Component("Stock(Clone)", "PlayerCar1");
				System.Type joint = game.Type("UnityEngine.ConfigurableJoint");
				dynamic front = car.frontSusp[0].GetComponent(joint), rear = car.rearSusp[1].GetComponent(joint);
				// The joint's linear spring takes half the saved stiffness (600 → 300) and its
				// angular Z spring takes the full 600; the damping is also halved (20 → 10), and
				// the rear gets 400 → 200.
				Assert.Equal(300f, (float)front.linearLimit.spring);
				Assert.Equal(600f, (float)front.angularZLimit.spring);
				Assert.Equal(10f, (float)front.linearLimit.damper);
				Assert.Equal(200f, (float)rear.linearLimit.spring);
				Assert.Equal("5,3,0,1", game.Saved()["LastLevelPlayed"]);
			}
		}

		[Fact]
		public void GoCountsDownThenTheHudRunsAndPauseFreezesItUntilResume()
		{
			using (Game game = Race.Enter())
			{
				int started = 0;
				System.Action count = () => started++;
				// The lambda is rebound to the game's own StartedHandler delegate type, because a
				// System.Action cannot be added to that event directly.
				game.Type("EventManager").GetEvent("OnStarted").AddEventHandler(null, System.Delegate.CreateDelegate(game.Type("EventManager+StartedHandler"), count.Target, count.Method));
				game.Run("tap Go\nwait 0.5");
				Assert.Equal("3", game.Look("Countdown").Values.Single());
				game.Run("wait 1");
				Assert.Equal("2", game.Look("Countdown").Values.Single());
				game.Run("wait 3.1");
				Assert.Equal("[button]", game.Look()["UI Root/Menu Recover/RecoverButton"]);
				// OnStarted fires exactly once, when the countdown ends.
				Assert.Equal(1, started);
				// The holder is set moving at 20 along z and placed at z 101, just past the gate 2
				// spawn point at z 100.
				game.Run("velocity \"Vehicle Holder\" 0 0 20\nmove \"Vehicle Holder\" 0 1 101\nwait 1");
				Assert.StartsWith("0002", Race.Digits(game, "Clock"));
				Assert.Equal("44", Race.Digits(game, "Speed"));
				Assert.Equal("50", Race.Digits(game, "Progress"));
				Assert.Equal(" +0 sec", game.Look()["UI Root/HUD/Hud/Penalty"]);
				Assert.Equal("0%", game.Look()["UI Root/HUD/Hud/Damage"]);

				game.Run("tap Pause\nwait 0.3");
				string clock = Race.Digits(game, "Clock");
				game.Run("wait 1");
				Assert.Equal("STAMPEDE 1", game.Look()["UI Root/Paused/Track"]);
				// Pause sets timeScale to 0, so the clock digits stay the same through the second
				// of waiting.
				Assert.Equal(0f, (float)game.Static("UnityEngine.Time", "timeScale"));
				Assert.Equal(clock, Race.Digits(game, "Clock"));
				Assert.DoesNotContain("UI Root/Menu Recover/RecoverButton", game.Look().Keys);

				game.Run("tap Resume\nwait 1");
				Assert.DoesNotContain("UI Root/Paused/Track", game.Look().Keys);
				Assert.Equal("[button]", game.Look()["UI Root/Menu Recover/RecoverButton"]);
				Assert.NotEqual(clock, Race.Digits(game, "Clock"));
			}
		}

		[Fact]
		public void GatesSetTheSpawnPointAndTheFinishOpensTheResultsOnceTwoSecondsLater()
		{
			using (Game game = Race.Run())
			{
				game.Run("enter \"Gate 2\" \"Gate Triggerer\"");
				// Entering gate 2 moves the static spawn position to z 100, where recover and
				// repair then place the truck.
				Assert.Equal(100f, (float)((dynamic)game.Static("PlayerCar1", "spawnPosition")).z);
				game.Run("enter FinishGate \"Gate Triggerer\"\nwait 1.9");
				Assert.DoesNotContain("UI Root/Finished Time Trials/Time", game.Look().Keys);
				// The finish is entered a second time after the results are open, and no second
				// result follows.
				game.Run("wait 0.2\nenter FinishGate \"Gate Triggerer\"\nwait 2.1");
				Assert.Contains("UI Root/Finished Time Trials/Time", game.Look().Keys);
				// Only one record was saved, so rank 2 stays empty.
				Assert.False(game.Saved().ContainsKey("RecordTime,Stampede,1,2"));

				// Restart begins the same track again, the truck back at the start.
				game.Run("move \"Vehicle Holder\" 0 1 150\ntap Restart\nwait 0.5");
				Assert.Equal("[button]", game.Look()["UI Root/Begin/Go"]);
				Assert.DoesNotContain("UI Root/Finished Time Trials/Time", game.Look().Keys);
				Assert.Equal("Stampede_1(Clone)", Race.Spawned(game));
				Assert.Equal(0f, (float)game.Find("Stock(Clone)").transform.position.z);
			}
		}

		[Fact]
		public void NextAndPreviousSkipLockedTracksAndWrapRoundTheLevels()
		{
			// A first start has Stampede 1 and all of Baja unlocked.
			using (Game game = Race.Enter())
			{
				// Next skips the locked tracks after Stampede 1 and lands on Baja 1.
				game.Run("tap Next\nwait 0.3");
				Assert.Equal("Baja_1(Clone)", Race.Spawned(game));
				game.Run("tap Previous\nwait 0.3");
				Assert.Equal("Stampede_1(Clone)", Race.Spawned(game));
				game.Run("tap Previous\nwait 0.3");
				// Previous from the first track wraps round to the last Baja track.
				Assert.Equal("Baja_8(Clone)", Race.Spawned(game));
				Assert.Equal("2:40.000", game.Look()["UI Root/Begin/Par Times/Gold"]);
				game.Run("tap Next\nwait 0.3");
				Assert.Equal("Stampede_1(Clone)", Race.Spawned(game));
			}
		}
	}
}
