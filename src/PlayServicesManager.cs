/*
 * Submits a race time given in seconds to the selected track's leaderboard as whole milliseconds,
 * so 12.5 becomes 12500.
 */
using UnityEngine;

public static class PlayServicesManager
{
	public static string scoreMessage;
	public static string rankMessage;
	public static string PlayerID;
	
	public static void PostScore(float time)
	{
		scoreMessage = string.Empty;
		rankMessage = string.Empty;
		PlayGameServices.submitScore(LevelManager.Leaderboards[GameManager.GetSelectedTrackName(false).Replace('_',' ')], (long)(time*1000));
    }
}
