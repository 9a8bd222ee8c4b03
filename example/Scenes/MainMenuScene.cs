// The MainMenu scene (build index 1): the menu's loader, which restores the last level, vehicle
// and paint and the options and builds the unlock tables; the intro panel of a first run and the
// main panel; the Escape handler; the tickers that name the restored choices.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class MainMenuScene
	{
		public static void Build()
		{
			Camera("UI Camera", null, "MainCamera");
			GameObject root = Obj("UI Root");

			GameObject intro = Panel("Intro", root, false);
			Label(intro, "Welcome", "WELCOME TO THE OFF-ROAD SERIES");
			GameObject main = Panel("Main", root, false);
			GameObject status = Obj("Status", root);
			Ticker(status, "Vehicle Ticker", TickerEffectForTruckAndLevels.KindOfText.Vehicle);
			Ticker(status, "Level Ticker", TickerEffectForTruckAndLevels.KindOfText.Level);
			Ticker(status, "Track Ticker", TickerEffectForTruckAndLevels.KindOfText.Track);

			MainMenuLoad load = Obj("Main Menu Load").Add<MainMenuLoad>();
			load.splash = intro;
			load.main = main;
			load.menuMusic = Audio(Obj("Menu Music"), "menu music");
			load.menuMusic.loop = true;
			load.menuMusic.Play();

			Obj("Load Previous").Add<LoadPreviousLevelAndTruck>();
			Obj("Exit").Add<Exit>();
		}

		public static UILabel Ticker(GameObject parent, string name, TickerEffectForTruckAndLevels.KindOfText kind)
		{
			UILabel label = Label(parent, name);
			label.gameObject.Add<TickerEffectForTruckAndLevels>().kindOfText = kind;
			return label;
		}
	}
}
