// The MainMenu scene (build index 1): the menu's loader, which restores the last level, vehicle
// and paint and the options and builds the unlock tables; the intro panel of a fresh start, which
// puts the restored paint on the vehicle's body; the main panel with its ways on to the career,
// time trials and options screens, the unlock everything dialogs, the service buttons with their
// sign-in panel and the news ticker; the Escape handler; the tickers that name the restored
// choices; and the 3D view behind the menu: the vehicle holder whose truck drives itself on the
// endless road, and the camera that turns with drags. The screens themselves are composed in
// MainMenuCareer, MainMenuTimeTrials and MainMenuOptions.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class MainMenuScene
	{
		// The scene's objects that the screens wire to, set anew by each build.
		internal static GameObject main, career, vehicles, setup, options, holder;
		internal static AutoTrack road;
		internal static Camera gui, truckCamera;

		public static void Build()
		{
			gui = Camera("UI Camera", null, "MainCamera");
			GameObject root = Obj("UI Root");

			GameObject intro = Panel("Intro", root, false);
			Label(intro, "Welcome", "WELCOME TO THE OFF-ROAD SERIES");
			// The loader shows the intro on each fresh start, once it has restored the vehicle
			// and paint; the main loader's ChangeSkin then puts that paint on the vehicle's body.
			ChangeSkin savedPaint = intro.Add<ChangeSkin>();
			savedPaint.isOnMainLoader = true;
			MainMenuTimeTrials.Paints(savedPaint);
			main = Panel("Main", root, false);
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

			View();

			// The intro moves on at a tap, or by itself after a while.
			ChangeScreens intoMenu = Go(intro, "Continue", main);
			intoMenu.autoChangeAfterDelay = true;
			intoMenu.autoDelayTime = 10f;

			career = Panel("Career Screen", root, false);
			vehicles = Panel("Vehicle Screen", root, false);
			setup = Panel("Setup Screen", root, false);
			options = Panel("Options Screen", root, false);
			Go(main, "Career", career);
			Go(main, "Time Trials", vehicles);
			Go(main, "Options", options);
			MainMenuCareer.Build();
			MainMenuTimeTrials.Build();
			MainMenuOptions.Build();

			UnlockEverything();
			Services(root);
			GetButtonPress news = Button(main, "News");
			news.gameObject.Add<UILabel>();
			news.gameObject.Add<TickerEffect>().button = news;
		}

		/// <summary>The vehicle holder, the endless road, the truck's first spawn and the turning
		/// camera, after the loader so that they see the restored choices.</summary>
		static void View()
		{
			holder = Obj("Vehicle Holder").At(0f, 1f, 0f);
			holder.Add<Rigidbody>().isKinematic = true;

			road = Obj("Auto Track").Add<AutoTrack>();
			road.vehicleHolder = holder.transform;
			road.roadMaterial = RoadPieces.Road;
			road.sideMaterial = RoadPieces.Side;
			road.rockMaterial = RoadPieces.Rock;
			road.trackPieces = RoadPieces.All();
			road.stampedeTextures = Surfaces("Stampede");
			road.badlandsTextures = Surfaces("Badlands");
			road.englandTextures = Surfaces("England");
			road.kohTextures = Surfaces("KOH");
			road.bonusTextures = Surfaces("Baja");

			Obj("Menu Drive").Add<MainMenuDrive>().vehicleHolder = holder;

			GameObject pivot = Obj("Camera Pivot");
			pivot.Add<Camera_Rotate_GUI>();
			truckCamera = Camera("Truck Camera", pivot);
			truckCamera.gameObject.At(0f, 3f, -10f);
		}

		static List<Texture> Surfaces(string level)
		{
			return new List<Texture> { Tex(level + " Road"), Tex(level + " Verge"), Tex(level + " Rocks") };
		}

		static void UnlockEverything()
		{
			GetButtonPress button = Button(main, "Unlock Everything");
			UnlockAll unlock = button.gameObject.Add<UnlockAll>();
			unlock.unlock = button;
			unlock.unlockDialog = Panel("Unlock Dialog", main, false);
			Label(unlock.unlockDialog, "Question", "UNLOCK EVERY VEHICLE AND TRACK?");
			unlock.yes = Button(unlock.unlockDialog, "Yes");
			unlock.no = Button(unlock.unlockDialog, "No");
			unlock.unlockRestore = Button(unlock.unlockDialog, "Restore");
			unlock.unlockRestore.gameObject.Add<TurnOffRestoreForAndroid>();
			unlock.unlockWaiting = Notice(main, "Unlock Waiting", "ASKING THE STORE...");
			unlock.unlockSuccess = Notice(main, "Unlock Success", "EVERYTHING IS UNLOCKED");
			unlock.unlockFailure = Notice(main, "Unlock Failure", "THE PURCHASE DID NOT GO THROUGH");
			unlock.restoreTimeOut = Notice(main, "Restore Time Out", "NO EARLIER PURCHASE WAS FOUND");
		}

		/// <summary>The achievements and leaderboards buttons, and the sign-in panel they open for
		/// a player who is not signed in.</summary>
		static void Services(GameObject root)
		{
			ButtonGPGSSignIn signIn = Obj("Sign In", root).Tagged("GPGS").Add<ButtonGPGSSignIn>();
			signIn.GPGSPanel = Panel("Sign In Panel", signIn.gameObject, false);
			Label(signIn.GPGSPanel, "Question", "SIGN IN FOR ACHIEVEMENTS AND LEADERBOARDS?");
			signIn.yes = Button(signIn.GPGSPanel, "Yes");
			signIn.no = Button(signIn.GPGSPanel, "No");
			Button(main, "Achievements").gameObject.Add<GPGSButtons>().type = GPGSButtons.GPGSType.Achievements;
			Button(main, "Leaderboards").gameObject.Add<GPGSButtons>().type = GPGSButtons.GPGSType.Leaderboards;
		}

		public static GameObject Notice(GameObject parent, string name, string text)
		{
			GameObject panel = Panel(name, parent, false);
			Label(panel, "Message", text);
			return panel;
		}

		/// <summary>A button on the panel that hides the panel and shows another (or, with none,
		/// loads a scene).</summary>
		public static ChangeScreens Go(GameObject panel, string name, GameObject to)
		{
			GameObject go = Obj(name, panel);
			go.Add<BoxCollider>();
			ChangeScreens change = go.Add<ChangeScreens>();
			change.parentPanel = panel;
			change.switchToPanel = to;
			return change;
		}

		/// <summary>A slider that sends its function to the receiver, with the label beside it.</summary>
		public static UISlider Setting(GameObject parent, string name, GameObject receiver, string function, out UILabel value)
		{
			UISlider slider = Slider(parent, name);
			slider.eventReceiver = receiver;
			slider.functionName = function;
			value = Label(parent, name + " Value");
			return slider;
		}

		public static UILabel Ticker(GameObject parent, string name, TickerEffectForTruckAndLevels.KindOfText kind)
		{
			UILabel label = Label(parent, name);
			label.gameObject.Add<TickerEffectForTruckAndLevels>().kindOfText = kind;
			return label;
		}
	}
}
