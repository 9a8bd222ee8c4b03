// The Master Level scene (build index 3), which the Loading scene loads on top of itself: the
// vehicle holder the truck hangs on, the par times, the race's states (GameState) with their
// panels (begin, gameplay tuning, countdown, HUD, touch controls, recover menu, pause, the results
// of each game mode, the loader camera and the loading overlay), the points with the GUI object
// they message, and the streamer that tells the loading screen the race is loaded. GameState
// spawns the selected track and truck from their prefab placeholders.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class MasterLevelScene
	{
		public static void Build()
		{
			GameObject root = Obj("UI Root");
			GameObject begin = Panel("Begin", root);
			// Made first, so that it has read the par times when GameState begins the race.
			ParTimes parTimes = Obj("Par Times", begin).Add<ParTimes>();
			parTimes.gold = Label(parTimes.gameObject, "Gold");
			parTimes.silver = Label(parTimes.gameObject, "Silver");
			parTimes.bronze = Label(parTimes.gameObject, "Bronze");

			GameObject holder = Obj("Vehicle Holder").At(0f, 1f, 0f);
			holder.Add<Rigidbody>();
			GameState state = Obj("Game State").Add<GameState>();
			state.Begin = begin;
			state.LoaderCamera = Camera("Loader Camera").gameObject;
			state.loading = RaceUi.LoadingOverlay("Loading", root, false);

			EventLabels(begin);
			RaceUi.StateButton(begin, "Go", State.Countdown, state);
			RaceUi.StateButton(begin, "Previous", State.Previous, state).gameObject.Add<GameModeItemsEnable>().timeTrials = true;
			RaceUi.StateButton(begin, "Next", State.Next, state).gameObject.Add<GameModeItemsEnable>().timeTrials = true;
			MainMenuButton(begin);
			GameplayTuning(root, begin, state);

			state.Countdown = CountdownPanel(root, state);
			Controls controls = RaceUi.GameplayControls(root);
			state.Controls = controls.gameObject;
			SwapSpriteOnClick recover, repair;
			state.MenuRecover = RaceUi.RecoverMenu(root, state, out recover, out repair);
			state.Hud = RaceUi.HudPanel(root, holder.GetComponent<Rigidbody>(), controls, recover, repair);
			RaceUi.StateButton(state.Hud, "Pause", State.Paused, state);
			GameObject skip = Button(state.Hud, "Skip").gameObject;
			skip.Add<GameModeItemsEnable>().career = true;
			skip.Add<SkipCareerLevel>();

			state.Paused = Panel("Paused", root, false);
			Label(state.Paused, "Track").gameObject.Add<CurrentRaceLabel>();
			RaceUi.StateButton(state.Paused, "Resume", State.UnPaused, state);
			RaceUi.StateButton(state.Paused, "Restart", State.Restart, state);
			MainMenuButton(state.Paused);
			RaceCameras.Build(root, holder, state.Paused);

			state.FinishedTimeTrials = TimeTrialResults(root, parTimes, state);
			state.FinishedCareer = CareerResults.Build(root, parTimes, state);

			Obj("Points").Add<Points>();
			Obj("GUI Start Finish");
			Obj("Stream Level").Add<StreamLevelSingle>();
		}

		static void MainMenuButton(GameObject parent)
		{
			Button(parent, "Main Menu").gameObject.Add<GoToScene>();
		}

		/// <summary>The career event's stickers and labels, one set a level, on a career-only group.</summary>
		static void EventLabels(GameObject begin)
		{
			GameObject group = Obj("Event", begin);
			group.Add<GameModeItemsEnable>().career = true;
			CurrentEventLabels labels = group.Add<CurrentEventLabels>();
			labels.stampedeSticker = Sprite(group, "Stampede Sticker", "stampede");
			labels.stampede.Add(Label(group, "Stampede Event", "STAMPEDE"));
			labels.badlandsSticker = Sprite(group, "Badlands Sticker", "badlands");
			labels.badlands.Add(Label(group, "Badlands Event", "BADLANDS"));
			labels.valleysSticker = Sprite(group, "Valleys Sticker", "valleys");
			labels.valleys.Add(Label(group, "Valleys Event", "KING OF THE VALLEYS"));
			labels.kohSticker = Sprite(group, "KOH Sticker", "koh");
			labels.koh.Add(Label(group, "KOH Event", "KOH"));
		}

		/// <summary>The suspension tuning panel, opened from the begin panel's Tune button and
		/// closed by its Done button.</summary>
		static void GameplayTuning(GameObject root, GameObject begin, GameState state)
		{
			GameObject panel = Panel("Tuning", root, false);
			GameObject top = Obj("Top Center", panel);
			Tuning tuning = top.Add<Tuning>();
			tuning.isGameplay = true;
			tuning.stiffnessFront = TuningSlider(top, "Stiffness Front", "AdjustStiffnessFront");
			tuning.stiffnessRear = TuningSlider(top, "Stiffness Rear", "AdjustStiffnessRear");
			tuning.dampeningFront = TuningSlider(top, "Dampening Front", "AdjustDampeningFront");
			tuning.dampeningRear = TuningSlider(top, "Dampening Rear", "AdjustDampeningRear");
			tuning.stiffnessFrontLabel = Label(top, "Stiffness Front Value");
			tuning.stiffnessRearLabel = Label(top, "Stiffness Rear Value");
			tuning.dampeningFrontLabel = Label(top, "Dampening Front Value");
			tuning.dampeningRearLabel = Label(top, "Dampening Rear Value");
			tuning.stiffnessLock = Lock(top, "Stiffness Lock", "StiffnessChecked");
			tuning.dampeningLock = Lock(top, "Dampening Lock", "DampeningChecked");
			foreach (string button in new[] { "Tune", "Done" })
			{
				GameplayTuning swap = Button(button == "Tune" ? begin : panel, button).gameObject.Add<GameplayTuning>();
				swap.isInBeginScreen = button == "Tune";
				swap.tuning = panel.GetComponent<UIPanel>();
				swap.begin = begin.GetComponent<UIPanel>();
				swap.tuningTopCenter = tuning;
			}
		}

		static UISlider TuningSlider(GameObject top, string name, string function)
		{
			UISlider slider = Slider(top, name);
			slider.eventReceiver = top;
			slider.functionName = function;
			return slider;
		}

		/// <summary>The 3-2-1-GO countdown, which then lets the race run.</summary>
		static GameObject CountdownPanel(GameObject root, GameState state)
		{
			GameObject panel = Panel("Countdown", root, false);
			Audio(panel);
			Countdown countdown = panel.Add<Countdown>();
			countdown.changeToState = State.Running;
			countdown.gameplay = state;
			countdown.panel = panel.GetComponent<UIPanel>();
			countdown.engineStart = Clip("engine start");
			countdown.threePic = Count(panel, "3");
			countdown.twoPic = Count(panel, "2");
			countdown.onePic = Count(panel, "1");
			countdown.goPic = Count(panel, "GO");
			return panel;
		}

		/// <summary>A countdown picture; its label stands for the art.</summary>
		static UISprite Count(GameObject panel, string text)
		{
			UISprite sprite = Sprite(panel, "Count " + text, text, false);
			Label(sprite.gameObject, "Text", text);
			return sprite;
		}

		/// <summary>The time trial's results: time, penalty, total, medal and its message, with
		/// Restart, Next and Main Menu.</summary>
		static GameObject TimeTrialResults(GameObject root, ParTimes parTimes, GameState state)
		{
			GameObject panel = Panel("Finished Time Trials", root, false);
			Label(panel, "Track").gameObject.Add<CurrentRaceLabel>();
			Finish finish = panel.Add<Finish>();
			finish.parTimes = parTimes;
			finish.time = Label(panel, "Time");
			finish.penalty = Label(panel, "Penalty");
			finish.total = Label(panel, "Total");
			finish.medal = Label(panel, "Medal");
			finish.gotMedalMessage = Label(panel, "Got Medal", "YOU EARNED A MEDAL!").gameObject;
			finish.gotNoMedalMessage = Label(panel, "No Medal", "NO MEDAL THIS TIME. TRY AGAIN!").gameObject;
			finish.bestTime = Obj("Best Time", panel, false);
			finish.scoreRank = Label(finish.bestTime, "Score Rank", "...");
			RaceUi.StateButton(panel, "Restart", State.Restart, state);
			RaceUi.StateButton(panel, "Next", State.Next, state);
			MainMenuButton(panel);
			return panel;
		}
	}
}
