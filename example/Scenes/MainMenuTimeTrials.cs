// The MainMenu scene's time-trial screens. The vehicle screen sets the time-trial mode, shows the
// truck on the road, cycles the six vehicles with their locked messages and the selected
// vehicle's paints, and moves on (Next, hidden on a locked vehicle) to the setup screen. The
// setup screen serves both modes: in time trials it shows the track select (next and previous
// track, the lock, the par and best times, the race button, and the carousel of the five level
// buttons that opens to choose the series); in both it shows the suspension tuning and the way
// back to the screen it came from. Each visit brings the items of both modes back, and each keeps
// itself only in its own mode.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;
using static Example.MainMenuScene;

namespace Example
{
	public static class MainMenuTimeTrials
	{
		public static void Build()
		{
			VehicleScreen();
			SetupScreen();
		}

		static void VehicleScreen()
		{
			GameObject screen = vehicles;
			screen.Add<SetGameMode>().gameMode = GameModes.TimeTrials;
			TruckView view = screen.Add<TruckView>();
			view.truckCamera = truckCamera;
			view.guiCamera = gui;
			view.autoTrack = road.gameObject;
			view.vehicleHolder = holder;
			view.view = TruckView.View.Enable;

			VehicleSelect select = screen.Add<VehicleSelect>();
			select.previous = Button(screen, "Previous Vehicle");
			select.next = Button(screen, "Next Vehicle");
			select.vehicleHolder = holder;
			select.lockedMessageModified = Locked(screen, "Modified Locked", "FINISH SEASON 1 TO UNLOCK");
			select.lockedMessageUnlimited = Locked(screen, "Unlimited Locked", "FINISH SEASON 2 TO UNLOCK");
			select.lockedMessageRockBuggy = Locked(screen, "Rock Buggy Locked", "FINISH SEASON 3 TO UNLOCK");
			select.lockedMessageSXS2 = Locked(screen, "SXS2 Locked", "WIN ALL THREE SEASONS TO UNLOCK");
			select.lockedMessageSXS4 = Locked(screen, "SXS4 Locked", "EARN GOLD ON EVERY TRACK TO UNLOCK");
			select.nextButtonForLock = Go(screen, "Next", setup).gameObject;
			Go(screen, "Back", main);

			ChangeSkin paint = screen.Add<ChangeSkin>();
			paint.previous = Button(screen, "Previous Paint");
			paint.next = Button(screen, "Next Paint");
			Paints(paint);
			ColourPicker(screen);
		}

		/// <summary>The paint panel's colour picker: the hue strip, whose drags send the hue to its
		/// siblings, the picker that takes it, and a receiver of the picked colour.</summary>
		static void ColourPicker(GameObject screen)
		{
			GameObject picker = Obj("Colour Picker", screen);
			GameObject hue = Obj("Hue", picker).At(0f, 0.3f, 1f);
			Box(hue, 1f, 0.1f, 0.01f);
			hue.Add<ColorHuePicker>();
			Obj("Colour Box", picker).Add<ColorPickerBox>();
			Obj("Colour", picker).Add<ExampleColorReceiver>();
		}

		static GameObject Locked(GameObject screen, string name, string text)
		{
			GameObject message = Label(screen, name, text).gameObject;
			message.SetActive(false);
			return message;
		}

		/// <summary>Gives a ChangeSkin each vehicle's body material and its paints.</summary>
		internal static void Paints(ChangeSkin paint)
		{
			paint.stock = Paint(Vehicles.Stock, out paint.stockSkins);
			paint.modified = Paint(Vehicles.Modified, out paint.modifiedSkins);
			paint.unlimited = Paint(Vehicles.Unlimited, out paint.unlimitedSkins);
			paint.rockBuggy = Paint(Vehicles.Rock_Buggy, out paint.rockBuggySkins);
			paint.sxs2 = Paint(Vehicles.Side_X_Side_2, out paint.sxs2Skins);
			paint.sxs4 = Paint(Vehicles.Side_X_Side_4, out paint.sxs4Skins);
		}

		/// <summary>A vehicle's body material, the one its truck wears, and its four paints.</summary>
		static Material Paint(Vehicles vehicle, out List<Texture> skins)
		{
			skins = new List<Texture>();
			for (int i = 1; i <= 4; i++)
				skins.Add(Tex(vehicle + " Paint " + i));
			return Truck.Body(vehicle);
		}

		static void SetupScreen()
		{
			GameObject screen = setup;
			GameObject select = Obj("Track Select", screen);
			select.Add<GameModeItemsEnable>().timeTrials = true;
			LevelSelect levels = select.Add<LevelSelect>();
			levels.autoTrack = road;
			levels.vehicleHolder = holder;
			GameObject details = Panel("Track Details", select);
			levels.selectedTrackText = Label(details, "Selected Track");
			levels.lockedMessage = Locked(details, "Track Locked", "RACE FURTHER IN THE CAREER TO UNLOCK");
			levels.previous = Button(details, "Previous Track");
			levels.next = Button(details, "Next Track");

			// The carousel of the five series: scrolled (move Levels X 0 0) it selects the level
			// of the card at its centre; a tapped card selects its level and closes the carousel.
			GameObject series = Panel("Series", select, false);
			Go(details, "Choose Series", series);
			GameObject carousel = Obj("Levels", series);
			carousel.Add<UIGrid>();
			carousel.Add<UICenterOnChild>().startIndex = 0;
			carousel.Add<GetScrollableLevel>();
			string[] tags = { "stampede", "badlands", "england", "koh", "bonus" };
			GameObject[] cards = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				cards[i] = Button(carousel, ((Levels)(i + 1)).ToString()).gameObject.Tagged(tags[i]).At(300f * i, 0f, 0f);
				cards[i].Add<UICheckbox>().radioButtonRoot = carousel.transform;
				ChangeScreens close = cards[i].Add<ChangeScreens>();
				close.parentPanel = series;
				close.switchToPanel = details;
			}
			levels.stampede = cards[0];
			levels.badlands = cards[1];
			levels.england = cards[2];
			levels.koh = cards[3];
			levels.bonus = cards[4];

			ParTimesMenu times = details.Add<ParTimesMenu>();
			times.gold = Label(details, "Gold Time");
			times.silver = Label(details, "Silver Time");
			times.bronze = Label(details, "Bronze Time");
			times.goldCheck = Sprite(details, "Gold Tick", "tick", false);
			times.silverCheck = Sprite(details, "Silver Tick", "tick", false);
			times.bronzeCheck = Sprite(details, "Bronze Tick", "tick", false);
			times.best1 = Label(details, "Best 1");
			times.best2 = Label(details, "Best 2");
			times.best3 = Label(details, "Best 3");

			GameObject race = Obj("Race Time Trial", details);
			race.Add<BoxCollider>();
			race.Add<LoadGameplay>();
			levels.nextButtonForLock = race;
			Button(details, "Track Leaderboard").gameObject.Add<GPGSButtons>().type = GPGSButtons.GPGSType.CurrentLeaderboard;

			TuningPanel(screen, levels.next, levels.previous);
			GameObject back = Go(screen, "Back To Vehicles", vehicles).gameObject;
			back.Add<GameModeItemsEnable>().timeTrials = true;
			GameObject backToCareer = Go(screen, "Back To Career", career).gameObject;
			backToCareer.Add<GameModeItemsEnable>().career = true;
			screen.Add<CareerEnablePanels>().panelsToEnable.AddRange(new[] { select, back, backToCareer });
		}

		/// <summary>The four suspension sliders, each telling Tuning of its moves, their % labels and
		/// the two locks; in time trials the track buttons re-read the tuning.</summary>
		static void TuningPanel(GameObject screen, GetButtonPress next, GetButtonPress previous)
		{
			GameObject panel = Panel("Tuning", screen);
			Tuning tuning = panel.Add<Tuning>();
			tuning.next = next;
			tuning.previous = previous;
			tuning.stiffnessFront = Setting(panel, "Stiffness Front", panel, "AdjustStiffnessFront", out tuning.stiffnessFrontLabel);
			tuning.stiffnessRear = Setting(panel, "Stiffness Rear", panel, "AdjustStiffnessRear", out tuning.stiffnessRearLabel);
			tuning.dampeningFront = Setting(panel, "Damping Front", panel, "AdjustDampeningFront", out tuning.dampeningFrontLabel);
			tuning.dampeningRear = Setting(panel, "Damping Rear", panel, "AdjustDampeningRear", out tuning.dampeningRearLabel);
			tuning.stiffnessLock = Lock(panel, "Stiffness Lock", "StiffnessChecked");
			tuning.dampeningLock = Lock(panel, "Damping Lock", "DampeningChecked");
		}
	}
}
