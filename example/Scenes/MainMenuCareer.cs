// The MainMenu scene's career screen: it sets the career mode, brings back the season grid and
// closes a reset question left open. The grid shows the current season's races (a note, a name
// and a finished sticker each, joined by a line), the circle on the next race, its name and
// series; the tickers name the next race and the season. Reset Season asks before it starts the
// season again; the season choice appears once all three seasons are finished. Race Career goes
// on to the race (after a short delay), Tune to the setup screen's tuning.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;
using static Example.MainMenuScene;

namespace Example
{
	public static class MainMenuCareer
	{
		static readonly Color Shaded = new Color(0.4f, 0.4f, 0.4f, 1f);

		public static void Build()
		{
			GameObject screen = career;
			screen.Add<SetGameMode>().gameMode = GameModes.Career;
			CareerEnablePanels panels = screen.Add<CareerEnablePanels>();
			SelectSeason choice = screen.Add<SelectSeason>();

			GameObject grid = Obj("Season Grid", screen);
			SeasonStatusDisplay display = grid.Add<SeasonStatusDisplay>();
			display.onNote = display.onText = Color.white;
			display.offNote = display.offText = Shaded;
			display.autoTrack = road;
			display.vehicleHolder = holder;
			display.season1Panel = Season(grid, 1, typeof(Season1), display.season1);
			display.season2Panel = Season(grid, 2, typeof(Season2), display.season2);
			display.season3Panel = Season(grid, 3, typeof(Season3), display.season3);
			display.circle = Sprite(grid, "Circle", "circle").transform;
			Label(grid, "Current Race").gameObject.Add<CurrentRaceLabel>();

			CurrentEventLabels events = Obj("Event", grid).Add<CurrentEventLabels>();
			events.stampedeSticker = Series(events, "Stampede", events.stampede);
			events.badlandsSticker = Series(events, "Badlands", events.badlands);
			events.valleysSticker = Series(events, "King Of The Valleys", events.valleys);
			events.kohSticker = Series(events, "KOH", events.koh);

			Ticker(screen, "Next Race Ticker", TickerEffectForTruckAndLevels.KindOfText.CareerNextRace);
			Ticker(screen, "Season Ticker", TickerEffectForTruckAndLevels.KindOfText.Season);

			GameObject resetButton = Obj("Reset Season", screen);
			resetButton.Add<BoxCollider>();
			ResetSeason reset = resetButton.Add<ResetSeason>();
			reset.resetSeasonMessage = Notice(screen, "Reset Message", "START THE SEASON AGAIN? ITS STANDINGS WILL BE CLEARED.");
			reset.yes = Button(reset.resetSeasonMessage, "Yes");
			reset.no = Button(reset.resetSeasonMessage, "No");
			reset.seasonGrid = grid;

			GameObject choose = Notice(screen, "Choose Season", "ALL THREE SEASONS FINISHED: CHOOSE THE SEASON TO RACE");
			choose.Add<TempClearSeasonEventData>();
			choice.season1 = Button(choose, "Season 1");
			choice.season2 = Button(choose, "Season 2");
			choice.season3 = Button(choose, "Season 3");
			choice.chooseSeason = reset.chooseSeason = choose;
			choice.seasonGrid = grid;

			panels.panelsToEnable.Add(grid);
			panels.panelsToDisable.Add(reset.resetSeasonMessage);

			// Straight to the race: the Loading scene sends a player back from a race
			// (GameManager.isFromGameplay) to the menu.
			ChangeScreens race = Go(screen, "Race Career", null);
			race.sceneName = "Master Level";
			race.changeAfterDelay = true;
			race.delayTime = 0.5f;
			Go(screen, "Tune", setup);
			Go(screen, "Back", main);
		}

		/// <summary>A season's panel: its races in order, joined by the connector's line.</summary>
		static GameObject Season(GameObject grid, int number, Type races, List<CareerRace> list)
		{
			GameObject panel = Panel("Season " + number + " Races", grid, false);
			GameObject line = Obj("Connector", panel);
			CareerRaceConnector connector = line.Add<CareerRaceConnector>();
			string[] names = Enum.GetNames(races);
			for (int i = 1; i < names.Length; i++)
			{
				GameObject go = Obj(names[i], panel).At(-600f + 1200f * i / names.Length, i % 2 == 0 ? -60f : 60f, 0f);
				CareerRace race = go.Add<CareerRace>();
				race.thingsToShade.Add(Sprite(go, "Note", "note"));
				race.thingsToShade.Add(Label(go, "Name", names[i].ToUpper().Replace('_', ' ')));
				race.completionSticker = Sprite(go, "Sticker", "finished", false);
				list.Add(race);
				connector.points.Add(go.transform);
			}
			line.Add<LineRenderer>().SetVertexCount(connector.points.Count);
			connector.begin = connector.points[0];
			connector.end = connector.points[connector.points.Count - 1];
			return panel;
		}

		static UISprite Series(CurrentEventLabels events, string name, List<UILabel> labels)
		{
			labels.Add(Label(events.gameObject, name, name.ToUpper()));
			return Sprite(events.gameObject, name + " Sticker", name.ToLower());
		}
	}
}
