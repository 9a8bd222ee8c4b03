// The Master Level scene's career results, the "Finished Career" panel that GameState shows two
// seconds after a career race's finish. Each showing starts from "Results" (CareerEnablePanels):
// the race's field of twenty rivals and the player (GetDrivers), the career moved on and saved
// (SaveCareer), Continue to the panel that fits (ChangeScreensGameplay) and Restart. "Regular
// Race" holds Next Race; "Event End" the event's standings with their points (added to the
// season's), Next Event and Restart; "Season End" the last event's standings, the season
// standings and End Season, which records the season and opens the unlock scene (GoToScene).
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class CareerResults
	{
		public static GameObject Build(GameObject root, ParTimes parTimes, GameState state)
		{
			GameObject finished = Panel("Finished Career", root, false);
			GameObject results = Panel("Results", finished);
			GetDrivers drivers = ResultGrid(results, "Grid", false, out List<RaceResultEntry> rows).Add<GetDrivers>();
			drivers.racerItems = rows;
			drivers.parTimes = parTimes;
			results.Add<SaveCareer>().thisRaceCompleted = true;
			GameObject proceed = Obj("Continue", results);
			proceed.Add<BoxCollider>();
			ChangeScreensGameplay next = proceed.Add<ChangeScreensGameplay>();
			next.parentPanel = results;
			RestartButton(results, state, false);

			next.regularRace = Panel("Regular Race", finished, false);
			RaceUi.StateButton(next.regularRace, "Next Race", State.Next, state);

			next.finalRaceOfEvent = Panel("Event End", finished, false);
			Standings(next.finalRaceOfEvent, "Grid");
			RaceUi.StateButton(next.finalRaceOfEvent, "Next Event", State.Next, state).gameObject.Add<ClearEventData>();
			RestartButton(next.finalRaceOfEvent, state, true);

			next.finalRaceOfSeries = Panel("Season End", finished, false);
			Standings(next.finalRaceOfSeries, "Event Grid");
			SeasonStandings season = ResultGrid(next.finalRaceOfSeries, "Season Grid", true, out rows).Add<SeasonStandings>();
			season.racerItems = rows;
			season.isFinal = true;
			GameObject end = Button(next.finalRaceOfSeries, "End Season").gameObject;
			end.Add<ClearEventData>();
			end.Add<ClearSeasonData>();
			GoToScene unlock = end.Add<GoToScene>();
			unlock.isFinalUnlock = true;
			unlock.sceneName = "Vehicle Unlock";
			RestartButton(next.finalRaceOfSeries, state, true);

			CareerEnablePanels panels = finished.Add<CareerEnablePanels>();
			panels.panelsToEnable.Add(results);
			panels.panelsToDisable.AddRange(new[] { next.regularRace, next.finalRaceOfEvent, next.finalRaceOfSeries });
			return finished;
		}

		/// <summary>The event's final standings: totals, points shown and added to the season's.</summary>
		static void Standings(GameObject panel, string name)
		{
			EventStandings standings = ResultGrid(panel, name, true, out List<RaceResultEntry> rows).Add<EventStandings>();
			standings.racerItems = rows;
			standings.isFinal = true;
		}

		/// <summary>Restart: the event's totals (and, on a final, the season's) and the career back
		/// to before this race, which runs again.</summary>
		static void RestartButton(GameObject panel, GameState state, bool isFinal)
		{
			GameObject button = RaceUi.StateButton(panel, "Restart", State.Restart, state).gameObject;
			button.Add<Restart>().isFinal = isFinal;
			SaveCareer save = button.Add<SaveCareer>();
			save.useButtonPress = true;
			save.thisRaceRestarted = true;
		}

		/// <summary>A centred grid of 21 rows (name, place, time, DNF flag, points), one under the other.</summary>
		static GameObject ResultGrid(GameObject panel, string name, bool points, out List<RaceResultEntry> rows)
		{
			GameObject grid = Obj(name, panel);
			grid.Add<UICenterOnChild>();
			rows = new List<RaceResultEntry>();
			for (int i = 1; i <= 21; i++)
			{
				GameObject row = Obj("Row " + i, grid).At(0f, 40f * (1 - i), 0f);
				RaceResultEntry entry = row.Add<RaceResultEntry>();
				entry.place = Label(row, "Place", i.ToString());
				entry.name = Label(row, "Name");
				entry.time = Label(row, "Time");
				entry.dnf = Label(row, "DNF", "DNF");
				entry.dnf.gameObject.SetActive(false);
				entry.points = Label(row, "Points");
				entry.points.gameObject.SetActive(points);
				rows.Add(entry);
			}
			return grid;
		}
	}
}
