// The scene table, in build order, and the prefab placeholders that Resources.Load finds.
using UnityEngine;

namespace Example
{
	public static class Scenes
	{
		public static void Register()
		{
			Host.RegisterScene("Splash", SplashScene.Build);
			Host.RegisterScene("MainMenu", MainMenuScene.Build);
			Host.RegisterScene("Loading", LoadingScene.Build);
			Host.RegisterScene("Master Level", MasterLevelScene.Build);
			Host.RegisterScene("Tutorial1", TutorialScene.Build);
			Host.RegisterScene("Vehicle Unlock", UnlockScene.Build);
			Truck.Register();
			Track.Register();
			VehicleSelectView.Register();
			LoadingScene.Register();
		}
	}
}
