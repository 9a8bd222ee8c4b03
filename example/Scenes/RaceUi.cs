// Shared builders of the race UI, for the Master Level scene and the tutorial: the loading overlay
// with its tip, the buttons that change the race's (or the tutorial's) state, the HUD with its digit
// labels, the touch controls in gameplay mode and the recover menu (recover, repair and reverse buttons).
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class RaceUi
	{
		/// <summary>A loading screen: a panel with its label and the loading tip (Tips).</summary>
		public static GameObject LoadingOverlay(string name, GameObject parent, bool active = true)
		{
			GameObject overlay = Panel(name, parent, active);
			Label(overlay, "Loading Label", "LOADING...");
			Label(overlay, "Tip").gameObject.Add<Tips>();
			return overlay;
		}

		/// <summary>A button that puts the race into another state.</summary>
		public static ChangeStateButton StateButton(GameObject parent, string name, State state, GameState gameState)
		{
			ChangeStateButton button = Button(parent, name).gameObject.Add<ChangeStateButton>();
			button.changeToState = state;
			button.gameplay = gameState;
			return button;
		}

		/// <summary>A button that puts the tutorial into another state.</summary>
		public static ChangeStateButtonTutorial StateButton(GameObject parent, string name, State state, GameStateTutorial gameState)
		{
			ChangeStateButtonTutorial button = Button(parent, name).gameObject.Add<ChangeStateButtonTutorial>();
			button.changeToState = state;
			button.gameplay = gameState;
			return button;
		}

		/// <summary>The touch controls in gameplay mode: the chosen layout's Throttle and Brake
		/// sliders drive the truck.</summary>
		public static Controls GameplayControls(GameObject parent)
		{
			Controls controls = Obj("Controls", parent, false).Add<Controls>();
			controls.isGameplay = true;
			ControlLayouts.Wire(controls);
			return controls;
		}

		/// <summary>The recover menu: the recover and repair buttons (Reset, with the sprites
		/// that flash) and the reverse button.</summary>
		public static GameObject RecoverMenu(GameObject parent, GameState gameState, out SwapSpriteOnClick recover, out SwapSpriteOnClick repair)
		{
			return RecoverMenu<Reset>(parent, gameState, out recover, out repair);
		}

		/// <summary>The tutorial's recover menu: the same buttons, with ResetTutorial.</summary>
		public static GameObject RecoverMenu(GameObject parent, GameStateTutorial gameState, out SwapSpriteOnClick recover, out SwapSpriteOnClick repair)
		{
			return RecoverMenu<ResetTutorial>(parent, gameState, out recover, out repair);
		}

		static GameObject RecoverMenu<T>(GameObject parent, MonoBehaviour gameState, out SwapSpriteOnClick recover, out SwapSpriteOnClick repair) where T : MonoBehaviour
		{
			GameObject menu = Obj("Menu Recover", parent, false);
			recover = ResetButton<T>(menu, "RecoverButton", "recover", false, gameState);
			repair = ResetButton<T>(menu, "Repair", "repair", true, gameState);
			GameObject reverse = Obj("Reverse", menu);
			reverse.Add<BoxCollider>();
			reverse.Add<Reverse>();
			return menu;
		}

		static SwapSpriteOnClick ResetButton<T>(GameObject parent, string name, string sprite, bool isRepair, MonoBehaviour gameState) where T : MonoBehaviour
		{
			GameObject go = Obj(name, parent);
			go.Add<BoxCollider>();
			// Reset and ResetTutorial have the same two fields, as the inspector sets them, but no
			// common type.
			T reset = go.Add<T>();
			typeof(T).GetField("isRepair").SetValue(reset, isRepair);
			typeof(T).GetField("gameState").SetValue(reset, gameState);
			SwapSpriteOnClick swap = go.Add<SwapSpriteOnClick>();
			swap.sprite = go.Add<UISprite>();
			swap.sprite.spriteName = swap.spriteName_Off = sprite + " off";
			swap.spriteName_On = sprite + " on";
			swap.isRecoverButton = !isRepair;
			return swap;
		}

		/// <summary>The HUD, which keeps the race's time, penalty and damage from one race to the
		/// next, and its panel "Hud" that the race shows while it runs: clock, speed and progress as
		/// sets of ten digit labels (the digit shown in front, the others sent behind), the penalty
		/// and the damage. Returns that panel.</summary>
		public static GameObject HudPanel(GameObject parent, Rigidbody vehicleHolder, Controls controls, SwapSpriteOnClick recover, SwapSpriteOnClick repair)
		{
			GameObject hudObject = Obj("HUD", parent);
			HUD hud = hudObject.Add<HUD>();
			GameObject go = Obj("Hud", hudObject, false);
			hud.vehicleHolder = vehicleHolder;
			hud.CurrentControls = controls;
			hud.recover = recover;
			hud.repair = repair;
			GameObject clock = Obj("Clock", go);
			hud.MinutesTens = Objects(Digits(clock, "Minutes Tens", true));
			hud.MinutesOnes = Objects(Digits(clock, "Minutes Ones", true));
			hud.SecondsTens = Objects(Digits(clock, "Seconds Tens", true));
			hud.SecondsOnes = Objects(Digits(clock, "Seconds Ones", true));
			hud.MillisecondsHundreds = Objects(Digits(clock, "Milliseconds Hundreds", true));
			hud.MillisecondsTens = Objects(Digits(clock, "Milliseconds Tens", true));
			hud.MillisecondsOnes = Objects(Digits(clock, "Milliseconds Ones", true));
			GameObject speed = Obj("Speed", go);
			hud.SpeedHundreds = Digits(speed, "Hundreds", false);
			hud.SpeedTens = Digits(speed, "Tens", false);
			hud.SpeedOnes = Digits(speed, "Ones", true);
			GameObject progress = Obj("Progress", go);
			hud.ProgressTens = Digits(progress, "Tens", false);
			hud.ProgressOnes = Digits(progress, "Ones", true);
			hud.penalty = Label(go, "Penalty");
			hud.damageMeter = Label(go, "Damage");
			return go;
		}

		/// <summary>Ten labels "0" to "9"; the 0 in front when a leading zero shows.</summary>
		static List<UILabel> Digits(GameObject parent, string name, bool zeroShown)
		{
			GameObject set = Obj(name, parent);
			List<UILabel> digits = new List<UILabel>();
			for (int i = 0; i < 10; i++)
				digits.Add(Label(set, i.ToString(), i.ToString(), i == 0 && zeroShown ? 10 : -10));
			return digits;
		}

		static List<GameObject> Objects(List<UILabel> labels)
		{
			return labels.ConvertAll(label => label.gameObject);
		}
	}
}
