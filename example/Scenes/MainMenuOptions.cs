// The MainMenu scene's options screen: four tabs, each showing its panel alone and shaded while
// its panel is hidden. The general panel holds the music, effects and graphics sliders and the
// pro-mode and helmet-cam rows; the controls panel the layout and handedness buttons, which
// spawn the chosen touch-control set, and their tickers; then the credits and the sponsors.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;
using static Example.MainMenuScene;

namespace Example
{
	public static class MainMenuOptions
	{
		static readonly Color Shaded = new Color(0.5f, 0.5f, 0.5f, 1f);

		public static void Build()
		{
			GameObject screen = options;
			Options tabs = screen.Add<Options>();
			GameObject grid = Obj("Tabs", screen);
			tabs.menu = grid.Add<UIGrid>();
			tabs.generalPanel = Tab(grid, screen, "General", true, out tabs.generalButton);
			tabs.controlsPanel = Tab(grid, screen, "Controls", false, out tabs.controlsButton);
			tabs.creditsPanel = Tab(grid, screen, "Credits", false, out tabs.creditsButton);
			tabs.sponsorsPanel = Tab(grid, screen, "Sponsors", false, out tabs.sponsorsButton);
			Go(screen, "Back", main);

			GameObject general = tabs.generalPanel.gameObject;
			GeneralSettings settings = general.Add<GeneralSettings>();
			settings.musicSlider = Setting(general, "Music", general, "OnSliderChange", out settings.musicLabel);
			settings.sfxSlider = Setting(general, "SFX", general, "OnSliderChange", out settings.sfxLabel);
			settings.gfxSlider = Setting(general, "Graphics", general, "OnSliderChange", out settings.gfxLabel);
			settings.proMode = Obj("Pro Mode Row", general);
			settings.proSlider = Setting(settings.proMode, "Pro Mode", general, "OnSliderChange", out settings.proLabel);
			settings.helmetCam = Obj("Helmet Cam Row", general);
			settings.helmetSlider = Setting(settings.helmetCam, "Helmet Cam", general, "OnSliderChange", out settings.helmetLabel);
			Sound sound = general.Add<Sound>();
			sound.music = settings.musicSlider;
			sound.sfx = settings.sfxSlider;

			GameObject controlsPanel = tabs.controlsPanel.gameObject;
			Controls controls = controlsPanel.Add<Controls>();
			controls.layout = Button(controlsPanel, "Layout");
			controls.hand = Button(controlsPanel, "Hand");
			ControlLayouts.Wire(controls);
			Ticker(controlsPanel, "Layout Ticker", TickerEffectForTruckAndLevels.KindOfText.Layout);
			Ticker(controlsPanel, "Hand Ticker", TickerEffectForTruckAndLevels.KindOfText.Handedness);

			Label(tabs.creditsPanel.gameObject, "Thanks", "MADE BY A SMALL TEAM OF OFF-ROAD FANS");
			Label(tabs.sponsorsPanel.gameObject, "Thanks", "THANKS TO OUR SPONSORS");
		}

		/// <summary>A tab button (a note with its text) and its panel, which brightens the tab while
		/// it is shown.</summary>
		static UIPanel Tab(GameObject grid, GameObject screen, string name, bool shown, out GetButtonPress button)
		{
			button = Button(grid, name);
			UISprite note = button.gameObject.Add<UISprite>();
			UILabel text = Label(button.gameObject, "Text", name.ToUpper());
			note.color = text.color = shown ? Color.white : Shaded;

			GameObject panel = Panel(name + " Panel", screen, shown);
			ShadeSelection shade = panel.Add<ShadeSelection>();
			shade.notes = new List<UIWidget> { note };
			shade.texts = new List<UIWidget> { text };
			shade.startColorNotes = shade.startColorText = Color.white;
			shade.tintNotes = shade.tintText = Shaded;
			return panel.GetComponent<UIPanel>();
		}
	}
}
