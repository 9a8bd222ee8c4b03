// Prefab placeholder "Vehicle Select" (Resources), which Tuning places beside its panel: the view
// of the selected vehicle, a blank panel here.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class VehicleSelectView
	{
		public static void Register()
		{
			GameObject view = Panel("Vehicle Select", Host.AssetRoot);
			Label(view, "Vehicle Name", "VEHICLE");
			Host.RegisterPrefab("Vehicle Select", view);
		}
	}
}
