// The Tutorial1 scene, which the career's Race button opens for a player who never saw the
// tutorial: the vehicle holder the Stock truck hangs on, the tutorial's states (GameStateTutorial)
// with their panels (begin with the skip button, countdown, HUD, touch controls with the lesson
// rules, recover menu, pause, the results of each game mode with the button that goes on to the
// race), and the tutorial track itself, built in the scene: five lesson triggers, each with a sign
// whose ticker tells the lesson, and the finish gate. The course runs toward +z from the start, as
// on a race track, over ground whose top is at y = 0, with the start wall behind it.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class TutorialScene
	{
		const int IgnoreRaycast = 2;
		const float LessonSpacing = 30f;

		static readonly string[] Lessons =
		{
			"DAMAGE SLOWS YOUR TRUCK DOWN. TAP REPAIR FOR A FRESH TRUCK, AT A ONE MINUTE PENALTY",
			"FACING THE WRONG WAY OR ON YOUR SIDE? TAP RECOVER TO GET BACK ON YOUR WHEELS, AT A TEN SECOND PENALTY",
			"EASE OFF THE THROTTLE ON ROUGH GROUND TO KEEP YOUR WHEELS ON IT",
			"HOLD THE BRAKE TO SLOW DOWN; ONCE STOPPED, HOLD REVERSE TO BACK UP",
			"CROSS THE FINISH LINE TO END THE TUTORIAL, THEN GO RACE",
		};

		public static void Build()
		{
			GameObject root = Obj("UI Root");
			GameObject holder = Obj("Vehicle Holder").At(0f, 1f, 0f);
			holder.Add<Rigidbody>();
			GameObject stateObject = Obj("Game State");
			Audio(stateObject);
			GameStateTutorial state = stateObject.Add<GameStateTutorial>();
			state.engineStart = Clip("engine start");

			state.Begin = Panel("Begin", root);
			RaceUi.StateButton(state.Begin, "Go", State.Running, state);
			RaceUi.StateButton(state.Begin, "Previous", State.Previous, state);
			RaceUi.StateButton(state.Begin, "Next", State.Next, state);
			state.skipTutorial = RaceButton(state.Begin, "Skip Tutorial");
			state.Countdown = Panel("Countdown", root, false);

			Controls controls = RaceUi.GameplayControls(root);
			state.Controls = controls.gameObject;
			SwapSpriteOnClick recover, repair;
			state.MenuRecover = RaceUi.RecoverMenu(root, state, out recover, out repair);
			controls.gameObject.Add<TutorialTriggerActions>().repair = repair.gameObject.Add<GetButtonPress>();
			state.Hud = RaceUi.HudPanel(root, holder.GetComponent<Rigidbody>(), controls, recover, repair);
			RaceUi.StateButton(state.Hud, "Pause", State.Paused, state);

			state.Paused = Panel("Paused", root, false);
			RaceUi.StateButton(state.Paused, "Resume", State.UnPaused, state);
			RaceUi.StateButton(state.Paused, "Restart", State.Restart, state);

			state.FinishedTimeTrials = Panel("Finished Time Trials", root, false);
			Label(state.FinishedTimeTrials, "Title", "TUTORIAL COMPLETE");
			RaceUi.StateButton(state.FinishedTimeTrials, "Restart", State.Restart, state);
			state.FinishedCareer = Panel("Finished Career", root, false);
			Label(state.FinishedCareer, "Title", "TUTORIAL COMPLETE");
			state.finishTutorial = RaceButton(state.FinishedCareer, "Go Race");

			TutorialTrack();
		}

		/// <summary>A button that loads the race behind the loading screen.</summary>
		static GameObject RaceButton(GameObject parent, string name)
		{
			GameObject go = Obj(name, parent);
			go.Add<BoxCollider>();
			go.Add<LoadGameplay>();
			return go;
		}

		/// <summary>The tutorial track: lessons 1 to 5, each a trigger on the Ignore Raycast layer
		/// (so the recover and repair ray casts find only the ground and the start wall) with its
		/// sign a little before it, then the finish gate.</summary>
		static void TutorialTrack()
		{
			GameObject track = Obj("Tutorial Track");
			for (int i = 1; i <= Lessons.Length; i++)
			{
				TickerTutorial sign = Label(track, "Lesson " + i + " Sign").gameObject.At(6f, 3f, i * LessonSpacing - 10f).Add<TickerTutorial>();
				sign.tutorialText = Lessons[i - 1];
				GameObject lesson = Obj("Lesson " + i, track).OnLayer(IgnoreRaycast).At(0f, 1f, i * LessonSpacing);
				Box(lesson, 20f, 6f, 1f).isTrigger = true;
				lesson.Add<Tutorial_Trigger>().triggerNumber = i;
			}

			float length = (Lessons.Length + 1) * LessonSpacing;
			GameObject finish = Obj("FinishGate", track).OnLayer(IgnoreRaycast).At(0f, 1f, length);
			Box(finish, 20f, 6f, 1f).isTrigger = true;
			finish.Add<Finish_Line_Trigger>();

			Box(Obj("Ground", track).At(0f, -1f, length / 2f), 40f, 2f, length + 40f);
			Box(Obj("Begin Stopper", track).Tagged("beginStopper").At(0f, 2f, -4f), 20f, 6f, 3f);
		}
	}
}
