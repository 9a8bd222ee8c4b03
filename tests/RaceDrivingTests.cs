// Driving the truck with the touch controls, and recovering and repairing it.
using Xunit;

namespace Tests
{
	public class RaceDrivingTests
	{
		static dynamic Drive(Game game, string wheel)
		{
			dynamic car = game.Component("Stock(Clone)", "PlayerCar1");
			dynamic joint = car.GetType().GetField(wheel).GetValue(car).GetComponent(game.Type("UnityEngine.ConfigurableJoint"));
			return joint.targetAngularVelocity.x;
		}

		[Fact]
		public void ThrottleBrakeAndReverseDriveTheWheelJointsAndTheGearsShiftWithRpm()
		{
			using (Game game = Race.Run())
			{
				dynamic car = game.Component("Stock(Clone)", "PlayerCar1");
				// Half throttle through the curve (0.5) in first gear: -0.5 * 200 * 0.4.
				game.Run("press Throttle\nslide Throttle 0.5\nwait 0.1");
				Assert.Equal(-40f, (float)Drive(game, "RearLeftWheel"));
				Assert.Equal(-40f, (float)Drive(game, "FrontRightWheel"));
				Assert.Equal(0, (int)car.CurrentGear);

				// Wheels at 30 rad/s and the truck moving: the RPM passes the top and it shifts to third.
				foreach (string wheel in new[] { "Front Left", "Front Right", "Rear Left", "Rear Right" })
					game.Run("spin \"" + wheel + " Wheel\" 30 0 0");
				game.Run("velocity \"Stock(Clone)\" 0 0 20\nwait 0.5");
				Assert.Equal(2, (int)car.CurrentGear);
				Assert.InRange((float)car.EngineRPM, 2300f, 2400f);
				Assert.Equal(-80f, (float)Drive(game, "RearRightWheel"));

				game.Run("release Throttle\npress Brake\nslide Brake 1\nwait 0.1");
				Assert.Equal(0f, (float)Drive(game, "RearLeftWheel"));
				Assert.True((bool)car.Brakes.activeSelf);
				Assert.Equal(20f, (float)car.Exhaust.emissionRate);

				game.Run("release Brake\npress Reverse\nwait 0.1");
				Assert.False((bool)car.Brakes.activeSelf);
				Assert.Equal(64f, (float)Drive(game, "FrontLeftWheel"));
				game.Run("release Reverse\nwait 0.1");
				Assert.Equal(0f, (float)Drive(game, "FrontLeftWheel"));
			}
		}

		static string Holder(Game game)
		{
			return game.Find("Vehicle Holder").transform.position.ToString();
		}

		static string Penalty(Game game)
		{
			return game.Look("Hud")["UI Root/HUD/Hud/Penalty"];
		}

		[Fact]
		public void RecoverAddsTenSecondsAndPutsTheTruckBackAboveTheGroundOncePerSecond()
		{
			using (Game game = Race.Run())
			{
				// At the start the rearmost rays meet the start wall, which neither lifts the
				// truck onto it nor lets it step back into it.
				game.Run("tap RecoverButton\nwait 0.3");
				Assert.Equal(" +10 sec", Penalty(game));
				Assert.Equal("(0.0, 2.0, 0.0)", Holder(game));

				game.Run("move \"Vehicle Holder\" 0 6 100\nwait 0.1\ntap RecoverButton\nwait 0.3");
				Assert.Equal(" +10 sec", Penalty(game));
				Assert.Equal("(0.0, 6.0, 100.0)", Holder(game));

				game.Run("wait 0.7\ntap RecoverButton\nwait 0.3");
				Assert.Equal(" +20 sec", Penalty(game));
				Assert.Equal("(0.0, 1.0, 98.0)", Holder(game));
			}
		}

		[Fact]
		public void RepairFlashesPastThirtyPercentDamageAndCostsAMinuteForAFreshTruck()
		{
			using (Game game = Race.Run())
			{
				dynamic sprite = game.Component("Repair", "UISprite");
				game.Run("hit chassis Ground 31\nwait 1");
				Assert.Equal("15%", game.Look("Hud")["UI Root/HUD/Hud/Damage"]);
				Assert.Equal("repair off", (string)sprite.spriteName);
				game.Run("hit chassis Ground 41\nwait 0.8");
				Assert.Equal("35%", game.Look("Hud")["UI Root/HUD/Hud/Damage"]);
				Assert.Equal("repair on", (string)sprite.spriteName);

				dynamic wrecked = game.Find("Stock(Clone)");
				game.Run("move \"Vehicle Holder\" 0 6 150\ntap Repair\nwait 1");
				Assert.Equal(" +60 sec", Penalty(game));
				Assert.Equal("0%", game.Look("Hud")["UI Root/HUD/Hud/Damage"]);
				Assert.Equal("repair off", (string)sprite.spriteName);
				Assert.True(wrecked == null);
				Assert.Equal("Vehicle Holder", (string)game.Find("Stock(Clone)").transform.parent.name);
				Assert.Equal("(0.0, 1.0, 148.0)", Holder(game));

				// Astride the winch tree, the fresh truck is set above its top, the highest point that
				// any ray finds under it, though the rays at the rear corners find only the ground.
				game.Run("move \"Vehicle Holder\" 3 6 14\ntap Repair\nwait 1");
				Assert.Equal("(3.0, 3.0, 12.0)", Holder(game));
			}
		}

		[Fact]
		public void RecoverFlashesWhileUpsideDownAndCostsFiveSecondsTurnedRoundOnTheWheels()
		{
			using (Game game = Race.Run())
			{
				dynamic truck = game.Find("Stock(Clone)");
				dynamic sprite = game.Component("RecoverButton", "UISprite");
				truck.transform.rotation = (dynamic)game.Call("UnityEngine.Quaternion", "Euler", 0f, 180f, 180f);
				game.Run("wait 0.2");
				Assert.Equal("recover off", (string)sprite.spriteName);
				game.Run("wait 0.2");
				Assert.Equal("recover on", (string)sprite.spriteName);

				// Facing back down the course, right side up, and two wheels touch the ground.
				truck.transform.rotation = (dynamic)game.Call("UnityEngine.Quaternion", "Euler", 0f, 0f, 0f);
				Race.Fire(game, "FireWheelsInContact", 3);
				Race.Fire(game, "FireWheelsInContact", 4);
				game.Run("wait 0.1\ntap RecoverButton\nwait 0.3");
				Assert.Equal(" +5 sec", Penalty(game));
				Assert.Equal(-1.0, System.Math.Round((float)truck.transform.forward.z, 3));
			}
		}
	}
}
