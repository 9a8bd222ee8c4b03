// The truck rig's effects and moving parts (the rest of Truck.cs): the body; the tyres' surface
// effects, grips and flats; the damage monitor; the spark and dirt pools on the chassis; the
// engine sound (VehicleSounds on the stock and modified trucks, one of the alternative mixers
// Engine, Engine1, Engine2 and Engine3 on each of the others); the winch at the front; the helmet
// joint with its camera; the shadow with its camera; and the suspension's visible parts, each a
// pivot with a model, stretched between its points.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static partial class Truck
	{
		static readonly PhysicMaterial LowGrip = new PhysicMaterial("low grip");
		static readonly PhysicMaterial MediumGrip = new PhysicMaterial("medium grip");
		static readonly PhysicMaterial HighGrip = new PhysicMaterial("high grip");
		static readonly Dictionary<Vehicles, Material> Bodies = new Dictionary<Vehicles, Material>();

		static void Parts(Vehicles vehicle, GameObject root, GameObject chassis, PlayerCar1 car, GameObject[] wheels)
		{
			GameObject body = Model(chassis, "Body", Body(vehicle));

			DamageMonitor monitor = root.Add<DamageMonitor>();
			monitor.damageSound = chassis.GetComponent<Damage>().damageSound;
			monitor.flatTireSound = Audio(Obj("Flat Tire Sound", root), "flat tire");
			for (int i = 0; i < 4; i++)
				monitor.tires.Add(Tire(wheels[i], i));

			Spark_Controller sparks = chassis.Add<Spark_Controller>();
			sparks.sparkPrefab = Effects.Spark;
			sparks.dirtPrefab = Effects.Dirt;

			EngineSound(vehicle, root, car, wheels);

			GameObject winchPoint = Obj("Winch", root).At(0f, 0f, -2.2f);
			Winch winch = winchPoint.Add<Winch>();
			winch.lineRenderer = winchPoint.Add<LineRenderer>();
			winch.lineRenderer.enabled = false;
			winch.chassis = root.transform;
			winch.lineLayers = 1 | 1 << CarLayer | 1 << Track.DirtLayer | 1 << Track.RockLayer;
			winch.clickLayers = 1;

			GameObject helmet = Obj("Helmet", root).At(-0.4f, 0.8f, 0f);
			helmet.Add<Rigidbody>().mass = 5f;
			helmet.Add<ConfigurableJoint>().connectedBody = root.GetComponent<Rigidbody>();
			Camera helmetCamera = Camera("Helmet Camera", helmet);
			helmetCamera.gameObject.SetActive(false);
			helmet.Add<HelmtCam>().helmetCam = helmetCamera;

			CharacterShadow shadow = Obj("Shadow", root).Add<CharacterShadow>();
			shadow.character = body;
			shadow.shadowMaterial = Mat("character shadow");
			Camera shadowCamera = Camera("Shadow Camera", shadow.gameObject);
			shadowCamera.orthographic = true;
			shadowCamera.transform.localPosition = new Vector3(0f, 10f, 0f);
			shadowCamera.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
			shadowCamera.gameObject.Add<CharacterShadowHelper>();

			Suspension(vehicle, root, car, wheels);
		}

		/// <summary>A vehicle's body material: one asset, which the paint screen paints.</summary>
		public static Material Body(Vehicles vehicle)
		{
			if (!Bodies.ContainsKey(vehicle))
				Bodies[vehicle] = Mat(vehicle + " Body");
			return Bodies[vehicle];
		}

		static GameObject Model(GameObject parent, string name, string material)
		{
			return Model(parent, name, Mat(material));
		}

		static GameObject Model(GameObject parent, string name, Material material)
		{
			GameObject go = Obj(name, parent);
			go.Add<MeshRenderer>().sharedMaterial = material;
			return go;
		}

		/// <summary>A wheel's surface effects: dust and chunk emitters, the normal and flat models, the
		/// flat collider and sound, the grips, the rolling and skidding clips.</summary>
		static Dust_Tire Tire(GameObject wheel, int corner)
		{
			Dust_Tire tire = wheel.Add<Dust_Tire>();
			tire.tireID = (Dust_Tire.TireID)(corner + 1);
			tire.dustEmitter = Emitter(wheel, "Dust");
			tire.chunkEmitter = Emitter(wheel, "Chunks");
			tire.tireModels.normal = Model(wheel, "Tire Model", "tire");
			tire.tireModels.flat = Model(wheel, "Flat Model", "tire");
			tire.tireModels.flat.SetActive(false);
			tire.regularTire = wheel;
			tire.flatTire = Obj("Flat Tire", wheel, false).OnLayer(TireLayer);
			tire.flatTire.Add<SphereCollider>().radius = 0.4f;
			tire.flatSound = Audio(wheel, "flat tire");
			tire.lowGrip = LowGrip;
			tire.mediumGrip = MediumGrip;
			tire.highGrip = HighGrip;
			tire.dirtRollClip = Clip("dirt roll");
			tire.dirtSkidClip = Clip("dirt skid");
			tire.rockRollClip = Clip("rock roll");
			tire.rockSkidClip = Clip("rock skid");
			return tire;
		}

		/// <summary>The truck's engine sound mixer, its clips named by their RPM where it parses
		/// them.</summary>
		static void EngineSound(Vehicles vehicle, GameObject root, PlayerCar1 car, GameObject[] wheels)
		{
			GameObject sound = Obj("Engine Sound", root);
			switch (vehicle)
			{
				case Vehicles.Unlimited:
					// On the root, where PlayerCar1 hands on its top RPM.
					Engine engine = root.Add<Engine>();
					engine.clipsLoad = Clips("800", "1600", "2400", "3000");
					engine.lowerLoad = Audio(Obj("Lower", sound));
					engine.higherLoad = Audio(Obj("Higher", sound));
					break;
				case Vehicles.Rock_Buggy:
					Engine1 engine1 = sound.Add<Engine1>();
					engine1.clipsLoad = Clips("1000", "2500", "4000", "5500", "7000");
					engine1.source1 = Audio(Obj("Lower", sound));
					engine1.source2 = Audio(Obj("Higher", sound));
					engine1.volumeCurve = Line(1f, 0f);
					engine1.pitchCurve = Line(1f, 1.3f);
					break;
				case Vehicles.Side_X_Side_2:
					Engine2 engine2 = sound.Add<Engine2>();
					engine2.clipsLoad = Clips("1000", "2000", "3000", "4000");
					engine2.source0 = Audio(Obj("Even", sound));
					engine2.source1 = Audio(Obj("Odd", sound));
					engine2.volumeCurve = Line(1f, 0f);
					engine2.pitchCurve = Line(1f, 1.3f);
					break;
				case Vehicles.Side_X_Side_4:
					Engine3 engine3 = sound.Add<Engine3>();
					engine3.idle = Audio(Obj("Idle", sound), "idle");
					engine3.rpmLow = Audio(Obj("Low", sound), "low");
					engine3.rpmMid = Audio(Obj("Mid", sound), "mid");
					engine3.rpmHigh = Audio(Obj("High", sound), "high");
					break;
				default:
					VehicleSounds mixer = sound.Add<VehicleSounds>();
					mixer.carController = car;
					mixer.enginePosition = sound;
					mixer.engineThrottleIdle = Clip("throttle idle");
					mixer.engineThrottleLow = Clip("throttle low");
					mixer.engineThrottleMid = Clip("throttle mid");
					mixer.engineThrottleHigh = Clip("throttle high");
					mixer.engineNoThrottleIdle = Clip("coast idle");
					mixer.engineNoThrottleLow = Clip("coast low");
					mixer.engineNoThrottleMid = Clip("coast mid");
					mixer.engineNoThrottleHigh = Clip("coast high");
					mixer.startEngine = Clip("engine start");
					mixer.transmission = Clip("transmission");
					mixer.shiftTrigger = Clip("shift");
					// Band shapes: rising in, rising and falling in the middle, rising out.
					mixer.templateIn = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
					mixer.templateMid = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0f), new Keyframe(0.5f, 1f), new Keyframe(0.75f, 1f), new Keyframe(1f, 0f));
					mixer.templateOut = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 0f), new Keyframe(1f, 1f));
					for (int i = 0; i < 4; i++)
						mixer.wheels[i] = wheels[i].transform;
					break;
			}
		}

		static AudioClip[] Clips(params string[] names)
		{
			return System.Array.ConvertAll(names, Clip);
		}

		static AnimationCurve Line(float from, float to)
		{
			return new AnimationCurve(new Keyframe(0f, from), new Keyframe(1f, to));
		}

		/// <summary>The suspension's visible parts: at each corner a shock from the frame to the
		/// suspension; at the front arms (IFS), the tyres' IfsTireRotate and a driveline (Links)
		/// turning with the wheels; at the rear a live axle with four links and its driveline, or
		/// on the side by sides a swing arm a side.</summary>
		static void Suspension(Vehicles vehicle, GameObject root, PlayerCar1 car, GameObject[] wheels)
		{
			bool swingArms = vehicle == Vehicles.Side_X_Side_2 || vehicle == Vehicles.Side_X_Side_4;
			GameObject[] susp = { car.frontSusp[0], car.frontSusp[1], car.rearSusp[0], car.rearSusp[1] };
			for (int i = 0; i < 4; i++)
			{
				float x = i % 2 == 0 ? -1f : 1f, z = i < 2 ? -1.5f : 1.5f;
				Rod(Corners[i] + " Shock", root, 0.8f * x, 0.3f, z, false).Add<Shock>().axlePoint = susp[i].transform;
				if (i < 2)
				{
					IFS arm = Rod(Corners[i] + " Arm", root, 0.3f * x, -0.3f, z, true).Add<IFS>();
					arm.axlePoint = susp[i].transform;
					arm.isRight = x > 0f;
					arm.carController = car;
					wheels[i].transform.Find("Tire Model").gameObject.Add<IfsTireRotate>().isRight = x > 0f;
				}
				else if (swingArms)
				{
					SwingArm arm = Rod(Corners[i] + " Swing Arm", root, 0.3f * x, -0.3f, 0.5f, true).Add<SwingArm>();
					arm.axlePoint = susp[i].transform;
					arm.isRight = x > 0f;
					arm.carController = car;
					arm.rotation = new Vector3(90f, 0f, 0f);
					Swing_Arm_Parts mount = Obj(Corners[i] + " Swing Arm Mount", root).At(0.3f * x, -0.3f, 0.5f).Add<Swing_Arm_Parts>();
					mount.suspension = susp[i].transform;
					mount.tire = wheels[i].transform;
					mount.shockBottom = Obj(Corners[i] + " Shock Bottom", root).At(0.8f * x, -0.3f, z).transform;
					mount.vehicleMain = root.transform;
				}
			}
			Links driveline = Rod("Front Driveline", root, 0f, -0.3f, 0f, false).Add<Links>();
			driveline.axlePoint = Obj("Front Differential", root).At(0f, -0.3f, -1.5f).transform;
			driveline.carController = car;
			if (swingArms)
				return;

			GameObject rear = Obj("Rear Axle", root);
			Live_Axle_Parts axle = rear.Add<Live_Axle_Parts>();
			axle.leftTopAxlePoint = Obj("Top Link Mount", susp[2]).At(0f, 0.2f, 0f).transform;
			axle.leftBottomAxlePoint = Obj("Bottom Link Mount", susp[2]).At(0f, -0.1f, 0f).transform;
			axle.rightTopAxlePoint = Obj("Top Link Mount", susp[3]).At(0f, 0.2f, 0f).transform;
			axle.rightBottomAxlePoint = Obj("Bottom Link Mount", susp[3]).At(0f, -0.1f, 0f).transform;
			axle.leftTopChassisPoint = Obj("Left Top Frame Mount", rear).At(-0.9f, 0f, 0.5f).transform;
			axle.leftBottomChassisPoint = Obj("Left Bottom Frame Mount", rear).At(-0.9f, -0.3f, 0.3f).transform;
			axle.rightTopChassisPoint = Obj("Right Top Frame Mount", rear).At(0.9f, 0f, 0.5f).transform;
			axle.rightBottomChassisPoint = Obj("Right Bottom Frame Mount", rear).At(0.9f, -0.3f, 0.3f).transform;
			axle.leftLinkTop = Obj("Left Top Link", rear).transform;
			axle.leftLinkBottom = Obj("Left Bottom Link", rear).transform;
			axle.rightLinkTop = Obj("Right Top Link", rear).transform;
			axle.rightLinkBottom = Obj("Right Bottom Link", rear).transform;
			axle.driveline = Obj("Rear Driveline", rear).transform;
			axle.drivelinePointChassis = Obj("Driveline Frame Mount", rear).At(0f, -0.3f, 0f).transform;
			axle.drivelinePointAxle = Obj("Differential", susp[2]).At(1f, 0f, 0f).transform;
		}

		/// <summary>A pivot whose first child is its model, a mesh one unit long along z (or y).</summary>
		static GameObject Rod(string name, GameObject parent, float x, float y, float z, bool alongY)
		{
			GameObject pivot = Obj(name, parent).At(x, y, z);
			Vector3 size = alongY ? new Vector3(0.1f, 1f, 0.1f) : new Vector3(0.1f, 0.1f, 1f);
			Obj("Model", pivot).Add<MeshFilter>().sharedMesh = new Mesh { name = name, bounds = new Bounds(Vector3.zero, size) };
			return pivot;
		}
	}
}
