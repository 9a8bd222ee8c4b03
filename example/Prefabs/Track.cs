// Prefab placeholder of a time-trial track (Resources "VALMELIA/<track name>"): the track rig.
// The course runs from the start gate at z = 0 toward +z, which is where a spawned truck heads;
// three gates numbered from 1 stand on the way to the FinishGate at z = 200. The ground's top is
// at y = 0; the beginStopper wall stands just behind the start, from z = -2.5 back to -5.5, under
// the rearmost recover and repair ray casts from a truck at the start. Gates are triggers on the
// Ignore Raycast layer, so those ray casts find only the ground and the wall.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class Track
	{
		public const int IgnoreRaycast = 2;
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

			GameObject stopper = Obj("Begin Stopper", root).Tagged("beginStopper").At(0f, 2f, -4f);
			Box(stopper, 20f, 6f, 3f);
			return root;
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
		}
	}
}
