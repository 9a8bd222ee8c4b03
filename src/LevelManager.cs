/*
 * Keeps a name-to-ID table for leaderboards and tracks unlock progress for each level. Progress is
 * stored in PlayerPrefs as one integer per level, giving the highest unlocked track. Init fills
 * the table once and seeds the unlock values on first run. UnlockLevel raises the stored value for
 * GameManager.SelectedLevel to GameManager.SelectedTrack, and IsLevelUnlocked checks that same
 * pair against it, so GameManager's selection must be set before either is called.
 * PlayServicesManager looks up this table by track name to choose the leaderboard for a score.
 */
using UnityEngine;
using System.Collections.Generic;
public static class LevelManager
{
	/// <summary>
	/// Keyed by track display name with spaces. PostScore turns underscores into spaces before the
	/// lookup, and the dictionary indexer throws for a name that is not listed here.
	/// </summary>
	public static Dictionary<string, string> Leaderboards = new Dictionary<string, string>();

	/// <summary>
	/// The Count check stops a second Init from adding the same keys again, because Dictionary.Add
	/// throws on a duplicate key. BuildNew has its own key check.
	/// </summary>
	public static void Init()
	{
		if(Leaderboards.Count == 0)
			SetupLeaderboards();
		BuildNew();
	}

	static void SetupLeaderboards()
	{
		Leaderboards.Add("Stampede 1", "LEADERBOARD_ID_STAMPEDE_1");
		Leaderboards.Add("Stampede 2", "LEADERBOARD_ID_STAMPEDE_2");
		Leaderboards.Add("Stampede 3", "LEADERBOARD_ID_STAMPEDE_3");
		Leaderboards.Add("Stampede 4", "LEADERBOARD_ID_STAMPEDE_4");
		Leaderboards.Add("Stampede 5", "LEADERBOARD_ID_STAMPEDE_5");
		Leaderboards.Add("Stampede 6", "LEADERBOARD_ID_STAMPEDE_6");
		Leaderboards.Add("Baja 1", "LEADERBOARD_ID_BAJA_1");
		Leaderboards.Add("Baja 2", "LEADERBOARD_ID_BAJA_2");
		Leaderboards.Add("Baja 3", "LEADERBOARD_ID_BAJA_3");
		Leaderboards.Add("Baja 4", "LEADERBOARD_ID_BAJA_4");
		Leaderboards.Add("Baja 5", "LEADERBOARD_ID_BAJA_5");
		Leaderboards.Add("Baja 6", "LEADERBOARD_ID_BAJA_6");
		Leaderboards.Add("Baja 7", "LEADERBOARD_ID_BAJA_7");
		Leaderboards.Add("Baja 8", "LEADERBOARD_ID_BAJA_8");
		Leaderboards.Add("King of the Valleys 1", "LEADERBOARD_ID_KOTV_1");
		Leaderboards.Add("King of the Valleys 2", "LEADERBOARD_ID_KOTV_2");
		Leaderboards.Add("King of the Valleys 3", "LEADERBOARD_ID_KOTV_3");
		Leaderboards.Add("King of the Valleys 4", "LEADERBOARD_ID_KOTV_4");
		Leaderboards.Add("King of the Valleys 5", "LEADERBOARD_ID_KOTV_5");
		Leaderboards.Add("King of the Valleys 6", "LEADERBOARD_ID_KOTV_6");
		Leaderboards.Add("Badlands 1", "LEADERBOARD_ID_BADLANDS_1");
		Leaderboards.Add("Badlands 2", "LEADERBOARD_ID_BADLANDS_2");
		Leaderboards.Add("Badlands 3", "LEADERBOARD_ID_BADLANDS_3");
		Leaderboards.Add("Badlands 4", "LEADERBOARD_ID_BADLANDS_4");
		Leaderboards.Add("Badlands 5", "LEADERBOARD_ID_BADLANDS_5");
		Leaderboards.Add("Badlands 6", "LEADERBOARD_ID_BADLANDS_6");
		Leaderboards.Add("Outer Limits Short", "LEADERBOARD_ID_OUTER_LIMITS_SHORT");
		Leaderboards.Add("Outer Limits Long", "LEADERBOARD_ID_OUTER_LIMITS_LONG");
		Leaderboards.Add("Wrecking Ball Short", "LEADERBOARD_ID_WRECKING_BALL_SHORT");
		Leaderboards.Add("Wrecking Ball Long", "LEADERBOARD_ID_WRECKING_BALL_LONG");
		Leaderboards.Add("Backdoor Short", "LEADERBOARD_ID_BACKDOOR_SHORT");
		Leaderboards.Add("Backdoor Long", "LEADERBOARD_ID_BACKDOOR_LONG");
	}

    /// <summary>
    /// Seeds unlock values only when StampedeUnlocks is absent, so saved progress is never
    /// overwritten. The starting values are Stampede 1, Baja 8 and the rest 0. Under
    /// IsLevelUnlocked, that opens Baja tracks 1 to 8 and Stampede track 1.
    /// </summary>
    public static void BuildNew()
    {
        if (!PlayerPrefs.HasKey("StampedeUnlocks"))
        {
            Debug.Log("Set new level unlocks");
            PlayerPrefs.SetInt("StampedeUnlocks", 1);
            PlayerPrefs.SetInt("BadlandsUnlocks", 0);
            PlayerPrefs.SetInt("EnglandUnlocks", 0);
            PlayerPrefs.SetInt("KOHUnlocks", 0);
            PlayerPrefs.SetInt("BajaUnlocks", 8);
        }
    }

    /// <summary>
    /// Raises the stored value to the selected track and never lowers it. With BadlandsUnlocks at
    /// 2, selecting track 4 stores 4, while track 1 leaves 2 in place.
    /// </summary>
    public static void UnlockLevel()
    {
        string unlockKey = string.Empty;
        int unlockValue = 0;

        switch (GameManager.SelectedLevel)
        {
            case Levels.Stampede:
                unlockKey = "StampedeUnlocks";
                unlockValue = PlayerPrefs.GetInt(unlockKey);
                break;
            case Levels.Badlands:
                unlockKey = "BadlandsUnlocks";
                unlockValue = PlayerPrefs.GetInt(unlockKey);
                break;
            case Levels.England:
                unlockKey = "EnglandUnlocks";
                unlockValue = PlayerPrefs.GetInt(unlockKey);
                break;
            case Levels.KOH:
                unlockKey = "KOHUnlocks";
                unlockValue = PlayerPrefs.GetInt(unlockKey);
                break;
            case Levels.Baja:
                unlockKey = "BajaUnlocks";
                unlockValue = PlayerPrefs.GetInt(unlockKey);
                break;
        }
        if (unlockValue < GameManager.SelectedTrack)
        {

            PlayerPrefs.SetInt(unlockKey, GameManager.SelectedTrack);
        }
    }

    /// <summary>
    /// A track is open when its number is at most the level's stored value. A level outside the
    /// five cases keeps unlockValue at 0, so none of its tracks count as open. The Debug.Log calls
    /// read the same key again, only for logging.
    /// </summary>
    public static bool IsLevelUnlocked()
    {
        bool isUnlocked = false;
        int unlockValue = 0;
        switch (GameManager.SelectedLevel)
        {
            case Levels.Stampede:
                unlockValue = PlayerPrefs.GetInt("StampedeUnlocks");
                Debug.Log("Stampede:" + PlayerPrefs.GetInt("StampedeUnlocks"));
                break;
            case Levels.Badlands:
                unlockValue = PlayerPrefs.GetInt("BadlandsUnlocks");
                Debug.Log("Badlands:" + PlayerPrefs.GetInt("BadlandsUnlocks"));
                break;
            case Levels.England:
                unlockValue = PlayerPrefs.GetInt("EnglandUnlocks");
                Debug.Log("England:" + PlayerPrefs.GetInt("EnglandUnlocks"));
                break;
            case Levels.KOH:
                unlockValue = PlayerPrefs.GetInt("KOHUnlocks");
                Debug.Log("KOH:" + PlayerPrefs.GetInt("KOHUnlocks"));
                break;
            case Levels.Baja:
                unlockValue = PlayerPrefs.GetInt("BajaUnlocks");
                Debug.Log("Baja:" + PlayerPrefs.GetInt("BajaUnlocks"));
                break;
        }
        if (GameManager.SelectedTrack <= unlockValue)
        {
            // For KOH, tracks 1 to 3 also need stored values of 4, 5 and 6. Example: with
            // KOHUnlocks at 4, tracks 1 and 4 are open, but track 2 is not because it needs 5.
            // With the seeded 0, no KOH track is open.
            if (GameManager.SelectedLevel == Levels.KOH)
            {
                switch (GameManager.SelectedTrack)
                { 
                    case 1:
                        if(4 <= unlockValue)
                            isUnlocked = true;
                        break;
                    case 2:
                        if(5 <= unlockValue)
                            isUnlocked = true;
                        break;
                    case 3:
                        if(6 <= unlockValue)
                            isUnlocked = true;
                        break;
                    default:
                        isUnlocked = true;
                        break;
                }
            }
            else
                isUnlocked = true;
        }
        return isUnlocked;
    }
}
