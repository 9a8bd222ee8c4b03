// The Vehicle Unlock scene, which the season's End Season button opens when the next season's
// truck is new: VehicleUnlock unlocks that truck, shows its part of the screen and hangs the truck
// on the vehicle holder; Main Menu goes back to the menu through the Loading scene (GoToScene).
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class UnlockScene
	{
		public static void Build()
		{
			GameObject holder = Obj("Vehicle Holder").At(0f, 1f, 0f);
			holder.Add<Rigidbody>();
			GameObject root = Panel("UI Root");
			VehicleUnlock unlock = root.Add<VehicleUnlock>();
			unlock.vehicleHolder = holder;
			Part(root, "MODIFIED", unlock.modified);
			Part(root, "UNLIMITED", unlock.unlimited);
			Part(root, "ROCK BUGGY", unlock.rockBuggy);
			Part(root, "2 SEAT SIDE BY SIDE", unlock.sxs2);
			Part(root, "4 SEAT SIDE BY SIDE", unlock.sxs4);
			Button(root, "Main Menu").gameObject.Add<GoToScene>();
		}

		/// <summary>The truck's part of the screen, shown when it is the one unlocked.</summary>
		static void Part(GameObject root, string vehicle, List<GameObject> parts)
		{
			GameObject part = Label(root, vehicle, vehicle + " UNLOCKED!").gameObject;
			part.SetActive(false);
			parts.Add(part);
		}
	}
}
