/*
 * Holds the player's career position in static fields. They start at the first season and track
 * until LoadLocalCareerProgress overwrites all four from SaveManager.
 */
using UnityEngine;

public static class CareerManager
{
	public static Season CareerProgress = Season.Season_1;
	public static Season1 Season1Progress = Season1.Stampede_1;
	public static Season2 Season2Progress = Season2.Stampede_1;
	public static Season3 Season3Progress = Season3.Stampede_1;
	
	public static int CurrentSeasonPlace;
	public static int BaseTime;
	
	public static void LoadLocalCareerProgress()
	{
		CareerProgress = SaveManager.GetCurrentSeason();
		Season1Progress = SaveManager.GetSeason1();
		Season2Progress = SaveManager.GetSeason2();
		Season3Progress = SaveManager.GetSeason3();
	}
}
