// The time-trial screens of the menu: vehicle select with the truck on the endless road, paint,
// track select with par and best times, and suspension tuning.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
	public class MenuGarageTests
	{
		/// <summary>
		/// Name of the truck now in the menu; instances carry a "(Clone)" suffix, which the
		/// assertions include.
		/// </summary>
		static string Truck(Game game)
		{
			return ((dynamic)game.Static("VehicleManager", "CurrentVehicle")).name;
		}

		/// <summary>The far end of the road: the largest z of the pieces not parked at height 1000.</summary>
		static List<float> Road(Game game)
		{
			// A child of Auto Track counts as laid only while its y is below 500; pieces parked at
			// height 1000 fall out, so Count is the number of laid pieces and Max is the far end.
			List<float> ends = new List<float>();
			// Enumerating the transform yields its child transforms, whose positions are read.
			foreach (dynamic piece in (IEnumerable)game.Find("Auto Track").transform)
				if (piece.position.y < 500f)
					ends.Add((float)piece.position.z);
			return ends;
		}

		[Fact]
		public void VehiclesCycleWithLocksAndTheChosenTruckDrivesItselfOnTheRoad()
		{
			using (Game game = new Game())
			{
				game.Run("wait 4");
				// Only Unlimited is unlocked here, so stepping forward from Stock reaches the
				// locked Modified and then an unlocked truck; the Next button shows only for
				// unlocked trucks.
				game.Call("UnityEngine.PlayerPrefs", "SetInt", "UnlimitedUnlock", 1);
				game.Run("tap Continue\ntap \"Time Trials\"");
				Assert.Equal("Stock(Clone)", Truck(game));
				Assert.Contains("Next", game.Screen("Vehicle Screen").Keys);

				game.Run("tap \"Next Vehicle\"");
				Dictionary<string, string> screen = game.Screen("Vehicle Screen");
				Assert.Equal("Modified(Clone)", Truck(game));
				Assert.Contains("Modified Locked", screen.Keys);
				Assert.DoesNotContain("Next", screen.Keys);
				Assert.Contains("MODIFIED", game.Screen("Status")["Vehicle Ticker"]);

				game.Run("tap \"Next Vehicle\"");
				screen = game.Screen("Vehicle Screen");
				Assert.DoesNotContain("Modified Locked", screen.Keys);
				Assert.Contains("Next", screen.Keys);

				// Three steps back from the third truck pass Modified and Stock and wrap to the
				// end of the list, a locked Side_X_Side_4.
				game.Run("tap \"Previous Vehicle\"\ntap \"Previous Vehicle\"\ntap \"Previous Vehicle\"");
				Assert.Equal("Side_X_Side_4(Clone)", Truck(game));
				Assert.Contains("SXS4 Locked", game.Screen("Vehicle Screen").Keys);
				// Leaving while a locked truck is shown must leave SelectedVehicle at Stock and
				// the Stock truck back under Vehicle Holder.
				game.Run("tap Back");
				Assert.Equal("Stock", game.Static("VehicleManager", "SelectedVehicle").ToString());
				Assert.Equal("Stock(Clone)", Truck(game));
				Assert.Equal("Vehicle Holder", ((dynamic)game.Find("Stock(Clone)")).transform.parent.name);

				List<float> road = Road(game);
				// Thirteen pieces are laid; driving through the gate sets the truck's throttle to
				// the gate's speed and moves pieces ahead while the count stays 13, so the far end
				// grows.
				Assert.Equal(13, road.Count);
				game.Run("enter \"Road Gate\" \"Gate Triggerer\"");
				Assert.Equal((float)game.Component("Road Gate", "AutoTrackCollider").speed, (float)game.Component("Stock(Clone)", "AutoDrive").throttle);
				Assert.Equal(13, Road(game).Count);
				Assert.True(Road(game).Max() > road.Max());
				game.Run("wait 0.5");
				// Half a second of driving must spin the rear wheel, seen as a negative target
				// angular velocity about x.
				Assert.True((float)game.Component("Rear Left Wheel", "UnityEngine.ConfigurableJoint").targetAngularVelocity.x < 0f);

				// A 100-pixel horizontal drag from point 640,360 must turn the camera pivot to a
				// yaw between 20 and 60 degrees within a second.
				game.Run("drag 640 360 100 0\nwait 1");
				float yaw = (float)((dynamic)game.Find("Camera Pivot")).transform.eulerAngles.y;
				Assert.InRange(yaw, 20f, 60f);

				// Put away and back, the camera keeps its heading and the road is laid anew.
				dynamic pivot = game.Find("Camera Pivot"), track = game.Find("Auto Track");
				pivot.SetActive(false);
				pivot.SetActive(true);
				track.SetActive(false);
				track.SetActive(true);
				game.Run("wait 1");
				// Reactivation must keep the yaw within a degree, lay a full road of 13 again, and
				// leave the gate working without an error line.
				Assert.InRange((float)pivot.transform.eulerAngles.y, yaw - 1f, yaw + 1f);
				Assert.Equal(13, Road(game).Count);
				Assert.DoesNotContain("error", game.Run("enter \"Road Gate\" \"Gate Triggerer\""));
			}
		}

		[Fact]
		public void PaintCyclesTheSelectedVehiclesSkinsWithWrapAndIsSaved()
		{
			using (Game game = new Game())
			{
				// Paint steps through four skins per truck, and each step is written to
				// LastLevelPlayed at once, with no Back needed.
				game.Run("wait 4\ntap Continue\ntap \"Time Trials\"");
				dynamic paint = game.Component("Vehicle Screen", "ChangeSkin");
				Assert.Equal("Stock Paint 2", paint.stock.mainTexture.name);
				game.Run("tap \"Next Paint\"\ntap \"Next Paint\"");
				Assert.Equal("Stock Paint 4", paint.stock.mainTexture.name);
				game.Run("tap \"Next Paint\"");
				// From Stock Paint 4, Next wraps to Stock Paint 1 and the last field becomes 0, so
				// that field is the zero-based paint index; Previous wraps back to Paint 4, stored
				// as 3.
				Assert.Equal("Stock Paint 1", paint.stock.mainTexture.name);
				Assert.Equal("5,1,0,0", game.Pref("LastLevelPlayed"));
				game.Run("tap \"Previous Paint\"");
				Assert.Equal("Stock Paint 4", paint.stock.mainTexture.name);
				Assert.Equal("5,1,0,3", game.Pref("LastLevelPlayed"));

				// On the next truck the third field turns from 0 to 1 and its own paint moves to
				// Paint 1 (stored 0), while the Stock material keeps Paint 4.
				game.Run("tap \"Next Vehicle\"\ntap \"Next Paint\"");
				Assert.Equal("Modified Paint 1", paint.modified.mainTexture.name);
				Assert.Equal("Stock Paint 4", paint.stock.mainTexture.name);
				Assert.Equal("5,1,1,0", game.Pref("LastLevelPlayed"));
			}
		}

		[Fact]
		public void APaintShowsOnTheMenuTruckAtOnceOnTheTruckInTheRaceAndAfterARestart()
		{
			string data;
			using (Game game = new Game())
			{
				// The folder is kept so that the second Game starts on the same preferences, which
				// the first writes out when it is disposed.
				data = game.Data;
				game.Run("wait 4\ntap Continue\ntap \"Time Trials\"\ntap \"Next Paint\"");
				Assert.Equal("Stock Paint 3", game.Component("Body", "UnityEngine.MeshRenderer").sharedMaterial.mainTexture.name);
				// The truck body in the race scene must use the same Paint 3 material as the menu
				// truck, and so must the menu truck after a fresh start.
				game.Run("tap Next\ntap \"Race Time Trial\"\nwait 0.3");
				Assert.Equal("Stock Paint 3", game.Component("Body", "UnityEngine.MeshRenderer").sharedMaterial.mainTexture.name);
			}
			using (Game game = new Game(data))
			{
				game.Run("wait 4\ntap Continue");
				Assert.Equal("Stock Paint 3", game.Component("Body", "UnityEngine.MeshRenderer").sharedMaterial.mainTexture.name);
			}
		}

		[Fact]
		public void TrackSelectShowsLocksParTimesAndBestTimes()
		{
			using (Game game = new Game())
			{
				game.Run("wait 4");
				// These two times appear on Baja 2 as Best 1 (170.5 s, shown as 2:50.500) and Best
				// 2 (180 s, shown as 3:00.000); the empty third slot shows dashes.
				game.Call("SaveManager", "SetTime", 5, 2, 1, 170.5f);
				game.Call("SaveManager", "SetTime", 5, 2, 2, 180f);
				game.Run("tap Continue\ntap \"Time Trials\"\ntap Next\nwait 0.1");
				Dictionary<string, string> screen = game.Screen("Track Details");
				Assert.Equal("Baja 1", screen["Selected Track"]);
				Assert.Contains("Race Time Trial", screen.Keys);
				Assert.DoesNotContain("Track Locked", screen.Keys);

				game.Run("tap \"Next Track\"\nwait 0.1");
				screen = game.Screen("Track Details");
				Assert.Equal("Baja 2", screen["Selected Track"]);
				Assert.Equal("2:40.000", screen["Gold Time"]);
				Assert.Equal("2:55.000", screen["Silver Time"]);
				Assert.Equal("3:10.000", screen["Bronze Time"]);
				Assert.Equal("2:50.500", screen["Best 1"]);
				Assert.Equal("3:00.000", screen["Best 2"]);
				Assert.Equal("-:--.---", screen["Best 3"]);
				// A best of 2:50.500 misses gold at 2:40 but beats silver at 2:55 and bronze at
				// 3:10, so only the gold check stays hidden.
				dynamic times = game.Component("Track Details", "ParTimesMenu");
				Assert.False((bool)times.goldCheck.gameObject.activeSelf);
				Assert.True((bool)times.silverCheck.gameObject.activeSelf);
				Assert.True((bool)times.bronzeCheck.gameObject.activeSelf);

				// Scrolled to its third card, the carousel selects England; a tap on a card selects its
				// level at track 1 and closes the carousel.
				game.Run("tap \"Choose Series\"\nmove Levels -600 0 0\nwait 0.1");
				Assert.Equal("England", game.Static("GameManager", "SelectedLevel").ToString());
				// Tapping a card jumps to that level's track 1, locked here, so the lock replaces
				// the race button; the road texture follows the level.
				game.Run("tap Badlands");
				screen = game.Screen("Track Details");
				Assert.Equal("Badlands 1", screen["Selected Track"]);
				Assert.Contains("Track Locked", screen.Keys);
				Assert.DoesNotContain("Race Time Trial", screen.Keys);
				Assert.Equal("Badlands", game.Static("GameManager", "SelectedLevel").ToString());
				Assert.Equal("Badlands Road", ((dynamic)game.Static("Example.RoadPieces", "Road")).mainTexture.name);

				// Previous from track 1 wraps to track 6, and reopening the carousel shows the
				// current level's checkbox checked.
				game.Run("tap \"Previous Track\"");
				Assert.Equal("Badlands 6", game.Screen("Track Details")["Selected Track"]);
				game.Run("tap \"Choose Series\"");
				Assert.True((bool)game.Component("Badlands", "UICheckbox").isChecked);
				// On a fresh save Stampede 1 is open and Stampede 2 is locked.
				game.Run("tap Stampede");
				Assert.Contains("Race Time Trial", game.Screen("Track Details").Keys);
				game.Run("tap \"Next Track\"");
				Assert.Contains("Track Locked", game.Screen("Track Details").Keys);
			}
		}

		[Fact]
		public void TuningMovesTheSuspensionAndIsKeptPerTrackAndTruck()
		{
			using (Game game = new Game())
			{
				game.Run("wait 4\ntap Continue\ntap \"Time Trials\"\ntap Next");
				Dictionary<string, string> screen = game.Screen("Tuning");
				Assert.Equal("100%", screen["Stiffness Front Value"]);
				Assert.Equal("50%", screen["Stiffness Rear Value"]);
				Assert.Equal("30%", screen["Damping Front Value"]);
				Assert.Equal("30%", screen["Damping Rear Value"]);
				Assert.Contains("Vehicle Select(Clone)/Vehicle Name", game.Screen("Setup Screen").Keys);

				// A slider value of 0.5 reads 60% and 0.25 later reads 40%; both fit 20% plus 80%
				// of the slider value, as does the default of 100% at the top end.
				game.Run("slide \"Stiffness Front\" 0.5");
				Assert.Equal("60%", game.Screen("Tuning")["Stiffness Front Value"]);
				dynamic joint = game.Component("Front Left Suspension", "UnityEngine.ConfigurableJoint");
				Assert.Equal(300f, (float)joint.linearLimit.spring);
				Assert.Equal(600f, (float)joint.angularZLimit.spring);

				// Locking sets the front to the rear's 50%, and from then on a slide on either
				// side moves both.
				game.Run("tap \"Stiffness Lock\"");
				Assert.Equal("50%", game.Screen("Tuning")["Stiffness Front Value"]);
				game.Run("slide \"Stiffness Rear\" 0.25");
				screen = game.Screen("Tuning");
				Assert.Equal("40%", screen["Stiffness Front Value"]);
				Assert.Equal("40%", screen["Stiffness Rear Value"]);

				// Going back stores the tuning under the track-and-truck key and as the truck's
				// PreviousTuning, with the same text in both.
				game.Run("tap \"Back To Vehicles\"");
				Assert.Equal("400,15,400,15", game.Pref("Tuning,Baja,1,Stock"));
				Assert.Equal("400,15,400,15", game.Pref("PreviousTuning,Stock"));

				// A track with no tuning of its own starts from the truck's previous tuning.
				game.Run("tap Next\nslide \"Stiffness Front\" 1\ntap \"Next Track\"");
				// Changing track must not add a second vehicle name, and Baja 2, which has no
				// tuning of its own, opens at the saved 40% rather than the unsaved 100% just
				// slid, with the lock cleared.
				Assert.Single(game.Run("look \"Setup Screen\"").Split('\n'), line => line.Contains("Vehicle Select(Clone)/Vehicle Name"));
				screen = game.Screen("Tuning");
				Assert.Equal("40%", screen["Stiffness Front Value"]);
				Assert.Equal("40%", screen["Stiffness Rear Value"]);
				Assert.False((bool)game.Component("Stiffness Lock", "UICheckbox").isChecked);
			}
		}
	}
}
