// Prefab placeholder of a time-trial track (Resources "VALMELIA/<track name>"): the track rig.
// The course runs from the start gate at z = 0 toward +z, which is where a spawned truck heads;
// three gates numbered from 1 stand on the way to the FinishGate at z = 200. The ground's top is
// at y = 0; the beginStopper wall stands just behind the start, from z = -2.5 back to -5.5, under
// the rearmost recover and repair ray casts from a truck at the start. Gates are triggers on the
// Ignore Raycast layer, so those ray casts find only the ground and the wall. Beside the course
// stand the extras: a dirt patch and a rock (the surface layers that the tyres and sparks tell
// apart), a mud patch that dents and is painted under tyres, a tree to winch from, the first
// section (windmill, looping flag, editor markers) whose end shows its stopper and frees it on a
// low-memory device, the easter egg area with its Old, Home and Future signs, and the streamer of
// the backdrop partial.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class Track
	{
		public const int IgnoreRaycast = 2;
		public const int DirtLayer = 27;
		public const int RockLayer = 28;
		public const string Partial = "Backdrop";
		public const float Length = 200f;

		public static GameObject Make(string trackName)
		{
			GameObject root = Obj(trackName, Host.AssetRoot);
			root.Add<AddToLevelParent>();

			GameObject start = Obj("start gate", Obj("Start", root)).OnLayer(IgnoreRaycast);
			start.Add<MoveStartGate>();

			for (int i = 1; i <= 3; i++)
			{
				GameObject gate = Obj("Gate " + i, root).OnLayer(IgnoreRaycast).At(0f, 1f, i * Length / 4f);
				Box(gate, 20f, 6f, 1f).isTrigger = true;
				gate.Add<Gate_Trigger>().gateNumber = i;
			}

			GameObject finish = Obj("FinishGate", root).OnLayer(IgnoreRaycast).At(0f, 1f, Length);
			Box(finish, 20f, 6f, 1f).isTrigger = true;
			finish.Add<Finish_Line_Trigger>();

			GameObject ground = Obj("Ground", root).At(0f, -1f, Length / 2f);
			Box(ground, 40f, 2f, Length + 40f);

			// Low enough for the following camera behind the truck to see over.
			GameObject stopper = Obj("Begin Stopper", root).Tagged("beginStopper").At(0f, 1f, -4f);
			Box(stopper, 20f, 4f, 3f);
			Extras(root);
			return root;
		}

		static void Extras(GameObject root)
		{
			Box(Obj("Dirt", root).OnLayer(DirtLayer).At(-6f, 0.05f, 20f), 6f, 0.1f, 6f);
			Box(Obj("Rock", root).OnLayer(RockLayer).At(-6f, 0.5f, 26f), 2f, 1f, 2f);

			// Just above the ground, so that ray casts down find the mud first.
			GameObject mud = Obj("Mud", root).OnLayer(DirtLayer).At(0f, 0.1f, 30f);
			Mesh grid = Grid("mud", 10, 10f);
			mud.Add<MeshFilter>().sharedMesh = grid;
			mud.Add<MeshCollider>().sharedMesh = grid;
			Material mudMaterial = Mat("mud");
			mudMaterial.SetTexture("_BumpMap", new Texture2D(64, 64) { name = "mud bumps" });
			mud.Add<MeshRenderer>().sharedMaterial = mudMaterial;
			mud.Add<MudDeform>();
			mud.Add<Mud>();

			Box(Obj("Winch Tree", root).Tagged("winch point").At(3f, 1f, 12f), 0.5f, 2f, 0.5f);

			GameObject section = Obj("First Section", root);
			section.Add<ScaleParentToFixBatching>();
			Obj("Blades", Obj("Windmill", section).At(15f, 5f, 60f)).At(0f, 0f, 0f).Add<Windmill>();
			GameObject flag = Obj("Flag", section).At(-12f, 3f, 40f);
			flag.Add<Animation>().clipNames.Add("idle");
			flag.Add<LoopAnimation>();
			Obj("Editor Markers", section).Add<DisableOnPlay>();

			GameObject end = Obj("End Of First Section", root).OnLayer(IgnoreRaycast).At(0f, 1f, 120f);
			Box(end, 20f, 6f, 1f).isTrigger = true;
			DeletePrevious delete = end.Add<DeletePrevious>();
			delete.deletePreviousName = section.name;
			delete.stopper = Obj("Section Stopper", root, false).At(0f, 2f, 118f);
			Box(delete.stopper, 20f, 6f, 1f);

			GameObject egg = Obj("Easter Egg", root).OnLayer(IgnoreRaycast).At(12f, 1f, 40f);
			Box(egg, 12f, 6f, 12f).isTrigger = true;
			egg.Add<EasterEgg>().mask = 1;
			string[] signs = { "Old", "Home", "Future" };
			for (int i = 0; i < 3; i++)
				Box(Obj(signs[i], egg).At(3f * i - 3f, 1f, 5f), 2f, 2f, 0.2f);
			Obj("Billboard", egg).At(0f, 4f, 5f).Add<EasterEggBillboard>();

			Obj("Stream", root).Add<StreamLevel>().levelName = Partial;
		}

		/// <summary>Every time-trial track name, in the order of the level enums.</summary>
		public static string[] Names()
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			foreach (System.Type level in new[] { typeof(Stampede), typeof(Badlands), typeof(England), typeof(KOH), typeof(Baja) })
				names.AddRange(System.Enum.GetNames(level));
			return names.ToArray();
		}

		public static void Register()
		{
			foreach (string name in Names())
				Host.RegisterPrefab("VALMELIA/" + name, Make(name));
			// The scenery that StreamLevel places after the track, in the level parent with it.
			GameObject backdrop = Obj(Partial, Host.AssetRoot);
			backdrop.Add<AddToLevelParent>();
			Box(Obj("Hills", backdrop).At(0f, 10f, 400f), 400f, 20f, 20f);
			Host.RegisterPrefab("ULTRA4/Partials/" + Partial, backdrop);
		}
	}
}
