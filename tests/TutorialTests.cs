// The tutorial: the way in from the career's Race button, its lessons on the tutorial track, its
// recover and repair, pause and track buttons, and the way out to the race.
using Xunit;

namespace Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// From boot: four seconds to the menu, then Career and its Race button; 0.6 s lets the
		/// tutorial scene load.
		/// </summary>
		const string WayIn = "wait 4\ntap Continue\ntap Career\ntap \"Race Career\"\nwait 0.6";

		/// <summary>A player who never saw the tutorial presses the career's Race button, then Go
		/// on the tutorial's begin panel.</summary>
		static Game Run(Game game = null)
		{
			// A Game made by the caller, for example with prefs set before boot, is used as it is.
			game = game ?? new Game();
			game.Run(WayIn + "\ntap Go\nwait 0.1");
			return game;
		}

		static float Slider(Game game, string name)
		{
			return (float)game.Component(name, "UISlider").sliderValue;
		}

		static string Damage(Game game)
		{
			return game.Look("Hud")["UI Root/HUD/Hud/Damage"];
		}

		[Fact]
		public void ANewPlayerLearnsOnTheTutorialTrackAndGoesOnToTheRace()
		{
			using (Game game = new Game())
			{
				// A player who has not seen the tutorial is sent to the Tutorial1 scene, and it is
				// marked as shown straight away.
				Assert.Contains("scene: Tutorial1", game.Run(WayIn));
				Assert.Equal(1, game.Call("SaveManager", "GetTutorialShown"));
				Assert.Equal("engine start", (string)game.Component("Game State", "UnityEngine.AudioSource").lastOneShot.name);
				Assert.Equal("Vehicle Holder", (string)game.Find("Stock(Clone)").transform.parent.name);
				dynamic tuning = game.Call("SaveManager", "GetTuning", game.Static("GameManager", "SelectedLevel"), game.Static("GameManager", "SelectedTrack"), 0);
				dynamic car = game.Component("Stock(Clone)", "PlayerCar1");
				// The tutorial truck gets the saved tuning with its front stiffness halved, as in
				// the race.
				Assert.Equal((float)tuning.frontStiffness / 2f, (float)car.frontSusp[0].GetComponent(game.Type("UnityEngine.ConfigurableJoint")).linearLimit.spring);

				game.Run("tap Go\nwait 0.1");
				// The tutorial truck starts out 75% damaged.
				Assert.Equal("75%", Damage(game));
				game.Run("press Throttle\nenter \"Lesson 1\" \"Gate Triggerer\"\nwait 0.1");
				// Lesson 1 forces the brake fully on.
				Assert.Equal(1f, Slider(game, "Brake"));
				game.Run("tap Repair\nslide Throttle 1");
				Assert.Equal("0%", Damage(game));
				// Repairing in lesson 1 clears the damage, and afterwards the throttle is capped
				// at 0.7.
				Assert.Equal(0.7f, Slider(game, "Throttle"));
				for (int lesson = 2; lesson <= 5; lesson++)
					game.Run("enter \"Lesson " + lesson + "\" \"Gate Triggerer\"\nwait 0.1");
				// All five lesson gates are passed before the finish, which then shows the
				// career's "TUTORIAL COMPLETE" title.
				game.Run("enter FinishGate \"Gate Triggerer\"\nwait 0.1");
				Assert.Equal("TUTORIAL COMPLETE", game.Look("Finished Career")["UI Root/Finished Career/Title"]);

				string shown = game.Run("tap \"Go Race\"\nwait 0.5");
				// "Go Race" goes through the Loading scene to the race, without unlocking an
				// achievement.
				Assert.True(shown.IndexOf("scene: Loading") < shown.IndexOf("scene: Master Level"));
				Assert.DoesNotContain("unlockAchievement", shown);
			}
		}

		[Fact]
		public void EachLessonSetsTheThrottleCapAndLessonOneBrakesTheTruckUntilRepaired()
		{
			using (Game game = Run())
			{
				dynamic car = game.Component("Stock(Clone)", "PlayerCar1");
				dynamic lesson1 = game.Find("Lesson 1"), lesson3 = game.Find("Lesson 3");
				game.Run("press Throttle\nslide Throttle 1");
				// Before any lesson the throttle is capped at 0.55.
				Assert.Equal(0.55f, Slider(game, "Throttle"));

				// Lesson 1 brakes in full; lesson 2 turns the truck over and frees the throttle, but
				// the brake stays forced, as only repairing in lesson 1 lifts it.
				game.Run("enter \"Lesson 1\" \"Gate Triggerer\"\nslide Throttle 1");
				Assert.Equal(0f, Slider(game, "Throttle"));
				Assert.Equal(1f, Slider(game, "Brake"));
				Assert.True((bool)car.blockThrottle);
				Assert.True((bool)car.Brakes.activeSelf);
				// Each lesson gate switches itself off once entered, so it cannot fire twice.
				Assert.False((bool)lesson1.activeSelf);
				game.Run("enter \"Lesson 2\" \"Gate Triggerer\"\nslide Throttle 1");
				Assert.Equal(1f, Slider(game, "Throttle"));
				Assert.True((float)car.transform.up.y < 0f);
				Assert.True((bool)car.Brakes.activeSelf);
				// This repair happens in lesson 2, so the forced brake stays and sliding the brake
				// to 0 does not move it.
				game.Run("tap Repair\nwait 1.1\nslide Brake 0");
				Assert.Equal(1f, Slider(game, "Brake"));

				game.Run("enter \"Lesson 3\" \"Gate Triggerer\"\nslide Throttle 1");
				// Lesson 3 raises the cap to 0.8.
				Assert.Equal(0.8f, Slider(game, "Throttle"));
				Assert.False((bool)lesson3.activeSelf);
			}
		}

		[Fact]
		public void RepairOutsideLessonOneKeepsTheCapAndAlwaysBringsAStockTruck()
		{
			using (Game game = new Game())
			{
				// In the second season the career races the modified truck; the tutorial drives the stock one.
				game.Call("UnityEngine.PlayerPrefs", "SetInt", "CurrentSeason", 2);
				Run(game);
				dynamic holder = game.Find("Vehicle Holder");
				// The old truck is kept so it can be checked as destroyed after the repair.
				dynamic wrecked = holder.transform.GetChild(0).gameObject;
				Assert.Equal("Stock(Clone)", (string)wrecked.name);
				string shown = game.Run("move \"Vehicle Holder\" 0 6 100\ntap Repair\nwait 0.1\npress Throttle\nslide Throttle 1");
				Assert.True(wrecked == null);
				Assert.Equal("Vehicle Holder", (string)game.Find("Stock(Clone)").transform.parent.name);
				// The new truck is placed 2 back along z and 1 above the ground, as repairs in the
				// race do (150 → 148).
				Assert.Equal("(0.0, 1.0, 98.0)", holder.transform.position.ToString());
				Assert.Equal(" +60 sec", game.Look("Hud")["UI Root/HUD/Hud/Penalty"]);
				// The repair keeps the throttle cap of the lesson the player is in, 0.55 here.
				Assert.Equal(0.55f, Slider(game, "Throttle"));
				Assert.DoesNotContain("error", shown);

				game.Run("tap RecoverButton\nwait 0.3");
				// A recover adds 10 s on top of the repair's 60 s.
				Assert.Equal(" +70 sec", game.Look("Hud")["UI Root/HUD/Hud/Penalty"]);
			}
		}

		[Fact]
		public void PauseFreezesTimeAndResumingDealsNoFurtherDamage()
		{
			using (Game game = Run())
			{
				// Pause is tapped in the same step as the repair, before any time passes.
				game.Run("tap Repair\ntap Pause\nwait 0.1");
				Assert.Equal(0f, (float)game.Static("UnityEngine.Time", "timeScale"));
				Assert.Equal("[button]", game.Look("Paused")["UI Root/Paused/Resume"]);
				game.Run("tap Resume\nwait 0.1");
				Assert.Equal(1f, (float)game.Static("UnityEngine.Time", "timeScale"));
				// Once time runs again the damage is still 0%, so the truck took no damage from
				// the pause.
				Assert.Equal("0%", Damage(game));
			}
		}

		[Theory]
		[InlineData("Next")]
		[InlineData("Previous")]
		public void NextAndPreviousPutUpTheLoadingOverlayAndBeginAgainWithAFreshTruck(string button)
		{
			using (Game game = new Game())
			{
				game.Run(WayIn);
				dynamic first = game.Find("Stock(Clone)");
				game.Run("tap " + button + "\nwait 0.1");
				Assert.Equal("LOADING...", game.Look("Loading(Clone)")["Loading(Clone)/Loading Label"]);
				// The old truck is destroyed, and a new one stands on the begin panel.
				Assert.True(first == null);
				Assert.NotNull(game.Find("Stock(Clone)"));
				Assert.Equal("[button]", game.Look("Begin")["UI Root/Begin/Go"]);
			}
		}

		[Fact]
		public void InTimeTrialsModeTheFinishOpensTheTimeTrialResults()
		{
			using (Game game = new Game())
			{
				game.Run(WayIn);
				// The mode is switched after the tutorial scene has loaded, so the finish picks
				// the time trial results panel.
				game.SetStatic("GameManager", "SelectedGameMode", 1);
				game.Run("tap Go\nwait 0.1\nenter FinishGate \"Gate Triggerer\"\nwait 0.1");
				Assert.Equal("TUTORIAL COMPLETE", game.Look("Finished Time Trials")["UI Root/Finished Time Trials/Title"]);
				Assert.DoesNotContain("UI Root/Finished Career/Title", game.Look().Keys);
			}
		}

		[Fact]
		public void SkipTutorialUnlocksItsAchievementForASignedInPlayerAndGoesOnToTheRace()
		{
			using (WebServer web = new WebServer())
			using (Game game = new Game(null, web.Base))
			{
				// The player signs in first, so that the skip can unlock its achievement.
				game.Run("wait 0.1\ntap Yes\n" + WayIn);
				string shown = game.Run("tap \"Skip Tutorial\"\nwait 0.5");
				Assert.Contains("gpgs: unlockAchievement YOUR_ACHIEVEMENT_ID_SKIP_TUTORIAL", shown);
				Assert.True(shown.IndexOf("scene: Loading") < shown.IndexOf("scene: Master Level"));
			}
		}
	}
}
