// Stand-in for the Prime31 Play Game Services plug-in: a sign-in service, not rebuilt. Each call
// prints what it was asked (`gpgs: unlockAchievement ID`); authenticate signs in a local player and
// reports it through GPGManager's success event.
using System;
using UnityEngine;

public static class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void AuthenticationSucceeded(string playerId)
	{
		authenticationSucceededEvent?.Invoke(playerId);
	}
}

public enum GPGToastPlacement
{
	TOP,
	BOTTOM,
	CENTER,
	GPG_TOAST_TOP,
	GPG_TOAST_BOTTOM
}

public enum GPGLeaderboardTimeScope
{
	Unknown,
	Today,
	ThisWeek,
	AllTime
}

public static class PlayGameServices
{
	static void Asked(string what)
	{
		Host.Print("gpgs: " + what);
	}

	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
	{
		Asked("init " + clientId);
	}

	public static void enableDebugLog(bool shouldEnable) { Asked("enableDebugLog " + shouldEnable); }

	public static void setAchievementToastSettings(GPGToastPlacement placement, int offset) { Asked("setAchievementToastSettings " + placement + " " + offset); }

	public static void authenticate()
	{
		Asked("authenticate");
		GPGManager.AuthenticationSucceeded("local-player");
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { Asked("unlockAchievement " + achievementId); }

	public static void showAchievements() { Asked("showAchievements"); }

	public static void showLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope) { Asked("showLeaderboard " + leaderboardId + " " + timeScope); }

	public static void showLeaderboards() { Asked("showLeaderboards"); }

	public static void submitScore(string leaderboardId, long score) { Asked("submitScore " + leaderboardId + " " + score); }
}
