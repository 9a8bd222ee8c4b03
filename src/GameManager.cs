/*
 * Holds game-wide static state: menu selections, option flags, medal times, sign-in status and
 * cached system values. GetLevelLength returns the track count for the selected level in the
 * current mode. GetSelectedTrackName turns the selected level and track number into an enum name,
 * optionally rewritten into a step-first form. AchievementManager temporarily rewrites
 * SelectedLevel and SelectedTrack to build save keys, and the authentication callbacks set
 * GPGSSignedIn, which gates achievement unlocks.
 */
using UnityEngine;

public static class GameManager 
{
	public static int SystemMemory
	{
		get
		{
			// A value of 0 means "not yet read", so SystemInfo.systemMemorySize is queried once
			// and cached. If it ever reports 0, the query repeats on every access.
			if(systemMemory == 0)
			{
				systemMemory = SystemInfo.systemMemorySize;
			}
			return systemMemory;
		}
	}
	
	public static int GlobalScale
	{
		get
		{
			return globalScale;
		}
		set
		{
			globalScale = value;
		}
	}
	
	//used in track select menu
	public static int SelectedTrack = 1;
	//used in race selection menu for choosing the selected track
	public static Levels 	SelectedLevel = Levels.Baja;
	
	public static bool		isLoaded = false;
	public static bool		inMenu = false;
	public static bool		IsPaused = false;
	
	public static bool		isFinalOfSeries;
	
	public static GameModes SelectedGameMode;
	public static OptionsOnOff GFXMode;
	public static OptionsOnOff ProMode;
	public static OptionsOnOff HelmetMode;
	
	public static float		SFX = 1;
	public static float		Music = 1;
	
	public static float		goldTime = 0;
	public static float		silverTime = 0;
	public static float		bronzeTime = 0;
	
	public static int 		points;
	public static float		time;
	
	public static bool		tuningFromGameplay;
	public static bool		isFromGameplay;
	
	public static string	Season1ParTimes;
	public static string 	Season2ParTimes;
	public static string 	Season3ParTimes;
	public static string 	TimeTrialsParTimes;
	
	public static string 	Tips;
	
	private static int			systemMemory = 0;
	
	private static int			globalScale = 0;
	
	public static bool HasGPGSVersion;
	public static bool GPGSSignedIn;
	public static bool HasInternet = false;
	
	public static int GetLevelLength()
	{
		int length = 0;
		// Time trials count the names in the level's enum, while career modes use fixed counts per
		// season; for example, Season_2 with KOH gives 5. Baja has no career case and yields 0, as
		// does any unmatched level or season.
		if(SelectedGameMode == GameModes.TimeTrials)
		{
			switch(SelectedLevel)
			{
			case Levels.Stampede:
				length = System.Enum.GetNames(typeof(Stampede)).Length;
				break;
			case Levels.Badlands:
				length = System.Enum.GetNames(typeof(Badlands)).Length;
				break;
			case Levels.England:
				length = System.Enum.GetNames(typeof(England)).Length;
				break;
			case Levels.KOH:
				length = System.Enum.GetNames(typeof(KOH)).Length;
				break;
			case Levels.Baja:
				length = System.Enum.GetNames(typeof(Baja)).Length;
				break;
			default:
				break;
			}
		}
		else if(CareerManager.CareerProgress == Season.Season_1)
		{
			switch(SelectedLevel)
			{
			case Levels.Stampede:
				length = 2;
				break;
			case Levels.Badlands:
				length = 2;
				break;
			case Levels.England:
				length = 2;
				break;
			case Levels.KOH:
				length = 4;
				break;
			default:
				break;
			}
		}
		else if(CareerManager.CareerProgress == Season.Season_2)
		{
			switch(SelectedLevel)
			{
			case Levels.Stampede:
				length = 4;
				break;
			case Levels.Badlands:
				length = 4;
				break;
			case Levels.England:
				length = 4;
				break;
			case Levels.KOH:
				length = 5;
				break;
			default:
				break;
			}
		}
		else if(CareerManager.CareerProgress == Season.Season_3)
		{
			switch(SelectedLevel)
			{
			case Levels.Stampede:
				length = 6;
				break;
			case Levels.Badlands:
				length = 6;
				break;
			case Levels.England:
				length = 6;
				break;
			case Levels.KOH:
				length = 6;
				break;
			default:
				break;
			}
		}
		return length;
	}
	
	public static string GetSelectedTrackName(bool isTicketRace)
	{
		string result = string.Empty;
		switch(GameManager.SelectedLevel)
		{
			case Levels.Stampede:
				result = ((Stampede)GameManager.SelectedTrack).ToString();
				break;
			case Levels.Badlands:
				result = ((Badlands)GameManager.SelectedTrack).ToString();
				break;
			case Levels.England:
				result = ((England)GameManager.SelectedTrack).ToString();
				break;
			case Levels.KOH:
				result = ((KOH)GameManager.SelectedTrack).ToString();
				break;
			case Levels.Baja:
				result = ((Baja)GameManager.SelectedTrack).ToString();
				break;
			default:
				break;
		}
		if(isTicketRace)
		{
			// Example: Hill_Climb_3 splits into Hill, Climb and 3. The last word parses as 3, so
			// the result starts as 3_-_, and the loop appends every word but the last, stopping at
			// index Length-2 without a trailing underscore, giving 3_-_Hill_Climb. A name whose
			// last word is not a number is returned unchanged. An empty name splits into one empty
			// word, which fails the parse.
			string[] words = result.Split('_');
			//check to see if last one is a number.  Can't use last one becasue stampede 3 is Trail 1 of 2
			int stepping;
			bool check = int.TryParse(words[words.Length-1], out stepping);
			if(check) //it is a number
			{
				//start with step number
				result = stepping + "_-_";
				int count = 0;
				foreach(string item in words)
				{
					if(count == words.Length-2)
					{
						result += item;
						break;
					}
					result += item + "_";
					count++;
				}
			}
		}

		return result;
	}
	
	public static void InitializeGPG()
	{
	}
	
	public static void AuthenticationFailed(string message)
	{
		Debug.Log("AuthenticationFailed: " + message);
	}
	
	public static void AuthenticationPassed(string message)
	{
		Debug.Log("AuthenticationPassed: " + message);
		// This is the only place shown that sets GPGSSignedIn to true; AuthenticationFailed leaves
		// it unchanged.
		GPGSSignedIn = true;
		PlayServicesManager.PlayerID = message;
	}
}
