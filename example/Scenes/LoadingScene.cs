// The Loading scene (build index 2), between the menu and the race both ways: the loading screen
// with its tip, which loads the race (or, coming back from it, the menu) on top of itself and
// removes itself when that scene reports it is loaded, and the camera that warms the GPU and turns
// off a second later. Also the "Loading" prefab placeholder: the same overlay, without the loader,
// which the tutorial puts up between its tracks.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class LoadingScene
	{
		public static void Build()
		{
			RaceUi.LoadingOverlay("Loading", null).Add<LoadingScreen>();
			Camera gpu = Camera("GPU Loader");
			gpu.gameObject.Add<AssetGPULoader>().activeCamera = gpu;
		}

		public static void Register()
		{
			Host.RegisterPrefab("Loading", RaceUi.LoadingOverlay("Loading", Host.AssetRoot));
		}
	}
}
