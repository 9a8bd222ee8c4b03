// Prefab placeholder of a vehicle (Resources "Models/<Vehicles name>"): the truck rig. The root
// holds the Rigidbody, the ConfigurableJoint that ties it to the scene's vehicle holder,
// PlayerCar1 and Rollover; the chassis child holds the body collider, whose Damage counts hard
// hits, and the Gate Triggerer that crosses the gates; four wheels on drive joints, four
// suspension joints, the brake lights, the smoke, fire and exhaust emitters and the suspension
// squeak. The truck is on the "car" layer and its wheels on the tyre layer, away from the
// ground's ray casts. TruckParts.cs adds the effects, sound, winch, cameras and suspension parts.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Truck
	{
		public const int CarLayer = 9;
		public const int TireLayer = 8;

		public static readonly string[] Corners = { "Front Left", "Front Right", "Rear Left", "Rear Right" };

		public static GameObject Make(Vehicles vehicle)
		{
			GameObject root = Obj(vehicle.ToString(), Host.AssetRoot).OnLayer(CarLayer).Tagged("car");
			root.Add<Rigidbody>().mass = 1500f;
			root.Add<ConfigurableJoint>();
			PlayerCar1 car = root.Add<PlayerCar1>();
			root.Add<Rollover>();

			GameObject chassis = Obj("chassis", root).OnLayer(CarLayer).Tagged("car");
			Box(chassis, 2f, 1f, 4f);
			chassis.Add<Damage>().damageSound = Audio(chassis, "crash");
			GameObject triggerer = Obj("Gate Triggerer", chassis).OnLayer(CarLayer);
			Box(triggerer, 2f, 2f, 4f).isTrigger = true;

			car.CenterOfGravity = Obj("Center Of Gravity", root).At(0f, -0.3f, 0f).transform;
			car.Brakes = Obj("Brakes", root, false);
			car.smoke = Emitter(root, "Smoke");
			car.fire = Emitter(root, "Fire");
			car.Exhaust = Emitter(root, "Exhaust").GetComponent<ParticleSystem>();
			car.suspensionSqueak = Audio(Obj("Squeak", root), "suspension squeak");

			GameObject[] wheels = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				float x = i % 2 == 0 ? -1f : 1f, z = i < 2 ? -1.5f : 1.5f;
				GameObject susp = Obj(Corners[i] + " Suspension", root).OnLayer(CarLayer).At(x, -0.3f, z);
				susp.Add<Rigidbody>();
				susp.Add<ConfigurableJoint>().connectedBody = root.GetComponent<Rigidbody>();
				(i < 2 ? car.frontSusp : car.rearSusp).Add(susp);

				wheels[i] = Obj(Corners[i] + " Wheel", root).OnLayer(TireLayer).At(x, -0.5f, z);
				wheels[i].Add<Rigidbody>().mass = 20f;
				wheels[i].Add<SphereCollider>().radius = 0.5f;
				ConfigurableJoint drive = wheels[i].Add<ConfigurableJoint>();
				drive.connectedBody = susp.GetComponent<Rigidbody>();
				drive.angularXMotion = ConfigurableJointMotion.Free;
				drive.angularXDrive = new JointDrive { mode = JointDriveMode.Velocity, maximumForce = 200f };
			}
			car.FrontLeftWheel = wheels[0];
			car.FrontRightWheel = wheels[1];
			car.RearLeftWheel = wheels[2];
			car.RearRightWheel = wheels[3];

			// Throttle input runs from -1 (full brake) to 1; torque follows the engine's RPM.
			car.throttleResponseCurve = new AnimationCurve(new Keyframe(-1f, -1f), new Keyframe(0f, 0f), new Keyframe(1f, 1f));
			car.TorqueCurve = new AnimationCurve(new Keyframe(0f, 0.6f), new Keyframe(0.6f, 1f), new Keyframe(1f, 0.8f));
			car.GearRatioForTorque = new[] { 3f, 2.2f, 1.6f, 1.2f, 1f };
			car.GearRatioForSpeed = new[] { 0.4f, 0.6f, 0.8f, 1f, 1.2f };
			car.GearRatioForRPM = new[] { 1f, 1.6f, 2.4f, 3.4f, 4.6f };
			Parts(vehicle, root, chassis, car, wheels);
			return root;
		}

		static GameObject Emitter(GameObject parent, string name)
		{
			GameObject go = Obj(name, parent);
			go.Add<ParticleSystem>().enableEmission = false;
			return go;
		}

		public static void Register()
		{
			foreach (Vehicles vehicle in System.Enum.GetValues(typeof(Vehicles)))
				Host.RegisterPrefab("Models/" + vehicle, Make(vehicle));
		}
	}
}
