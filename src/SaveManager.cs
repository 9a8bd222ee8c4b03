/*
 * Reads and writes game progress and settings through Unity PlayerPrefs. Records with several
 * fields, such as options, the last race played and tuning, are stored as comma-separated strings.
 * Floats in those strings are written and parsed under the invariant culture, so the decimal point
 * survives any locale. Getters return fixed defaults when a key is absent, and GetOptions and
 * GetTuning also save those defaults. Per-driver event and season totals keep a previous value
 * beside the current one, so the Restart methods can undo the last accumulation. Truck unlocks are
 * forwarded to VehicleManager.
 */
using UnityEngine;
using System.Globalization;

public static class SaveManager
{
    public static void ResetPlayerPrefs()
    { 
	}
	
    /// <summary>
    /// Splits the stored string into the seven fields in the order SetOptions writes them. Enum
    /// fields come back as their integer values cast to the enum. A string with fewer fields makes
    /// the indexing throw.
    /// </summary>
    public static OptionsValues GetOptions()
    {
        if(PlayerPrefs.HasKey("Options"))
        {
            string key = "Options";
            string values = PlayerPrefs.GetString(key);
            string[] tempStrings = values.Split(	','	);
            OptionsValues optValues = new OptionsValues();

            optValues.musicVolume = float.Parse(tempStrings[0], CultureInfo.InvariantCulture);
            optValues.sfxVolume = float.Parse(tempStrings[1], CultureInfo.InvariantCulture);
			Debug.Log(tempStrings[2] + "  " + tempStrings[3]);
			optValues.controlLayout = (ControlLayout)int.Parse(tempStrings[2]);
			optValues.handedness = (Handedness)int.Parse(tempStrings[3]);
			optValues.gfxMode = (OptionsOnOff)int.Parse(tempStrings[4]);
			optValues.proMode = (OptionsOnOff)int.Parse(tempStrings[5]);
			optValues.helmetMode = (OptionsOnOff)int.Parse(tempStrings[6]);

            return optValues;
        }
        else 
        {
			// With no saved options, the OptionsValues defaults are written first, so later calls
			// take the parsing branch. A fresh default object is returned.
			OptionsValues optValues = new OptionsValues();
			
			SetOptions(optValues.musicVolume,
					optValues.sfxVolume,
					optValues.controlLayout,
					optValues.handedness,
					optValues.gfxMode,
					optValues.proMode,
					optValues.helmetMode);
			
			return new OptionsValues();
        }
    }
	
	/// <summary>
	/// Expects the four integer fields that SetLastLevelAndTruckPlayed writes. Unlike GetOptions,
	/// nothing is saved when the key is absent. The returned defaults are Baja, race 1, the zero
	/// Vehicles value and skin 1.
	/// </summary>
	public static LastLevelAndTruckPlayedValues GetLastLevelAndTruckPlayed()
	{
		if(PlayerPrefs.HasKey("LastLevelPlayed"))
		{
			string key = "LastLevelPlayed";
			string values = PlayerPrefs.GetString(key);
			string[] tempStrings = values.Split(	','	);	
			
			LastLevelAndTruckPlayedValues lastLevelAndTruckPlayed = new LastLevelAndTruckPlayedValues();

			lastLevelAndTruckPlayed.level = (Levels)int.Parse(tempStrings[0]);	
			lastLevelAndTruckPlayed.race = int.Parse(tempStrings[1]);
			lastLevelAndTruckPlayed.vehicle = (Vehicles)int.Parse(tempStrings[2]);
			lastLevelAndTruckPlayed.skinIndex = int.Parse(tempStrings[3]);
			return lastLevelAndTruckPlayed;	
		}
		else 
		{
			return new LastLevelAndTruckPlayedValues();	
		}
	}	
    public static void SetOptions(float musicVolume, float sfxVolume, ControlLayout controlLayout, Handedness handedness, OptionsOnOff gfxMode, OptionsOnOff proMode, OptionsOnOff helmetMode)
    {
        string key = "Options";
        string values = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6}", musicVolume, sfxVolume, (int)controlLayout, (int)handedness, (int)gfxMode, (int)proMode, (int)helmetMode);

        PlayerPrefs.SetString(key, values);
    }
	
	public static void SetLastLevelAndTruckPlayed(Levels level, int race, Vehicles vehicle, int skinIndex)
	{		
		string key = "LastLevelPlayed";
		string values = string.Format("{0},{1},{2},{3}", (int)level, race, (int)vehicle, skinIndex);
		
		PlayerPrefs.SetString(key, values);
	}
	
	static void DecrementLevel(ref Levels level, ref int track)
	{
		track++;
		if(track < 1)
		{
			level = level - 1;
			if((int)level < 1)
				level = (Levels)System.Enum.GetNames(typeof(Levels)).Length;
			track = GameManager.GetLevelLength(); // Since this is tutorial times we want the highest race number
		}
	}
	
	/// <summary>
	/// Only the presence of FirstPlay matters, not its value.
	/// </summary>
	public static int GetTutorialShown()
	{
		if(PlayerPrefs.HasKey("FirstPlay"))
			return 1;
		return 0;
	}
	
	/// <summary>
	/// Returns the stored flag, or 0 when it has never been set.
	/// </summary>
	public static int GetWantsGPGS()
	{
		int wantsToPlayGPGS = 0;
		
		if(PlayerPrefs.HasKey("WantsGPGS"))
		{			
			wantsToPlayGPGS = PlayerPrefs.GetInt("WantsGPGS");	
			return wantsToPlayGPGS;	
		}
		return wantsToPlayGPGS;
	}
	
	/// <summary>
	/// Finds tuning in three steps. First it tries the exact key, built from enum names, for
	/// example "Tuning,Baja,3,Stock". Next it tries the truck's PreviousTuning record, which is
	/// then copied to the exact key. Otherwise it saves the TuningValues defaults, using front
	/// stiffness 1000 instead of 500 when VehicleManager.SelectedVehicle (not the truck argument)
	/// is Stock. Because SetTuning also updates PreviousTuning, a track met for the first time
	/// inherits the truck's most recently saved tuning.
	/// </summary>
	public static TuningValues GetTuning(Levels level, int track, Vehicles truck)
	{
		Levels levelTemp = level;
		int trackTemp = track;
		DecrementLevel(ref levelTemp, ref trackTemp);
		
		if(PlayerPrefs.HasKey(string.Format("Tuning,{0},{1},{2}",  level.ToString(), track.ToString(), truck.ToString())))
		{
			string key = string.Format("Tuning,{0},{1},{2}", level.ToString(),  track.ToString(), truck.ToString());
			string values = PlayerPrefs.GetString(key);
			string[] tempStrings = values.Split(	','	);
			return new TuningValues()
			{
				frontStiffness = float.Parse(tempStrings[0], CultureInfo.InvariantCulture),
				frontDampening = float.Parse(tempStrings[1], CultureInfo.InvariantCulture),
				rearStiffness = float.Parse(tempStrings[2], CultureInfo.InvariantCulture),
				rearDampening = float.Parse(tempStrings[3], CultureInfo.InvariantCulture)
			};
		}
		else if(PlayerPrefs.HasKey(string.Format("PreviousTuning,{0}",  truck.ToString())))
		{
			string key = string.Format("PreviousTuning,{0}",  truck.ToString());
			string values = PlayerPrefs.GetString(key);
			string[] tempStrings = values.Split(	','	);
			TuningValues tuning = new TuningValues()
			{
				frontStiffness = float.Parse(tempStrings[0], CultureInfo.InvariantCulture),
				frontDampening = float.Parse(tempStrings[1], CultureInfo.InvariantCulture),
				rearStiffness = float.Parse(tempStrings[2], CultureInfo.InvariantCulture),
				rearDampening = float.Parse(tempStrings[3], CultureInfo.InvariantCulture)
			};	
			SetTuning(level, track, truck, tuning.frontStiffness,tuning.frontDampening, tuning.rearStiffness, tuning.rearDampening);
			return tuning;
		}
		else
		{
			TuningValues tuning = new TuningValues();
			if(VehicleManager.SelectedVehicle == Vehicles.Stock)
				tuning.frontStiffness = 1000.0f;
			SetTuning(level, track, truck, tuning.frontStiffness,tuning.frontDampening, tuning.rearStiffness, tuning.rearDampening);
			
			return tuning;
		}
	}
	
	/// <summary>
	/// A missing key reads as 0 seconds. The stored value is the driver's running event total.
	/// </summary>
	public static float GetCurrentEventStatusPerDriver(string driverName)
	{
		float savedTime = 0.0f;
		if(PlayerPrefs.HasKey(driverName + "EventTime"))
		{
			savedTime = PlayerPrefs.GetFloat(driverName + "EventTime");
		}
		return savedTime;
	}
	
	public static int GetCurrentSeasonStatusPerDriver(string driverName)
	{
		int savedPoints = 0;
		if(PlayerPrefs.HasKey(driverName + "SeasonPoints"))
		{
			savedPoints = PlayerPrefs.GetInt(driverName + "SeasonPoints");
		}
		return savedPoints;
	}
	
	/// <summary>
	/// Times are kept as integer milliseconds, so a stored 65432 is returned as 65.432. A return of
	/// -1 marks an empty slot.
	/// </summary>
	public static float GetTime(Levels level, int track, int timeNumber)
	{
		if(PlayerPrefs.HasKey(string.Format("RecordTime,{0},{1},{2}", level.ToString(), track.ToString(), timeNumber.ToString())))
		{
			string key = string.Format("RecordTime,{0},{1},{2}",level.ToString(), track.ToString(), timeNumber.ToString());
			return (float)PlayerPrefs.GetInt(key) / 1000;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Indexes 0 to 2 hold record slots 1 to 3, each -1 if unset.
	/// </summary>
	public static float[] GetHighScoreInfo(Levels level, int track)
	{
		float[] times = new float[3];
		times[0] = GetTime(level, track, 1);
		times[1] = GetTime(level, track, 2);
		times[2] = GetTime(level, track, 3);
		
		return times;
	}
	
	/// <summary>
	/// Seasons outside the three cases, and unset keys, give 0.
	/// </summary>
	public static int GetSeasonFirsts(Season season)
	{
		int firsts = 0;
		switch(season)
		{
			case Season.Season_1:
				if(PlayerPrefs.HasKey("Season1Place"))
				    firsts = PlayerPrefs.GetInt("Season1Place");
				break;
			case Season.Season_2:
				if(PlayerPrefs.HasKey("Season2Place"))
				    firsts = PlayerPrefs.GetInt("Season2Place");
				break;
			case Season.Season_3:
				if(PlayerPrefs.HasKey("Season3Place"))
				    firsts = PlayerPrefs.GetInt("Season3Place");
				break;
		}
		return firsts;
	}
	
	public static bool GetTruckUnlocks(Vehicles truck)
	{
		return VehicleManager.IsTruckUnlocked(truck);
	}
	
	/// <summary>
	/// Only a stored 1 counts as true. Any other value, or a missing key, gives false.
	/// </summary>
	public static bool GetFPVUnlocked()
	{
		if(PlayerPrefs.HasKey("FPVUnlocked"))
		{
			if(PlayerPrefs.GetInt("FPVUnlocked") == 1)
				return true;
			else
				return false;
		}
		return false;
	}
	
	public static bool GetSeason3Completed()
	{
		if(PlayerPrefs.HasKey("Season3Completed"))
		{
			if(PlayerPrefs.GetInt("Season3Completed") == 1)
				return true;
			else
				return false;
		}
		return false;
	}
	public static bool GetSeason3JustCompleted()
	{
		if(PlayerPrefs.HasKey("Season3JustCompleted"))
		{
			if(PlayerPrefs.GetInt("Season3JustCompleted") == 1)
				return true;
			else
				return false;
		}
		return false;
	}		
	
	/// <summary>
	/// The stored int is cast without a range check, so any saved number becomes a Season value.
	/// Returns Season_1 when unset.
	/// </summary>
	public static Season GetCurrentSeason()
	{
		if(PlayerPrefs.HasKey("CurrentSeason"))
		{
			return (Season)PlayerPrefs.GetInt("CurrentSeason");
		}
		
		return Season.Season_1;
	}
		
	public static Season1 GetSeason1()
	{
		if(PlayerPrefs.HasKey("Season1"))
		{
			return (Season1)PlayerPrefs.GetInt("Season1");
		}
		
		return Season1.Stampede_1;
	}
	
	public static Season2 GetSeason2()
	{
		if(PlayerPrefs.HasKey("Season2"))
		{
			return (Season2)PlayerPrefs.GetInt("Season2");
		}
		
		return Season2.Stampede_1;
	}
	
	public static Season3 GetSeason3()
	{
		if(PlayerPrefs.HasKey("Season3"))
		{
			return (Season3)PlayerPrefs.GetInt("Season3");
		}
		
		return Season3.Stampede_1;
	}
	
	/// <summary>
	/// Returns 0 when no medal is stored for the track.
	/// </summary>
	public static int GetMedalEarned(string track)
	{
		if(PlayerPrefs.HasKey("Medal," + track))
		{
			return PlayerPrefs.GetInt("Medal," + track);
		}
		return 0;
	}
		
	public static void LoadScoresFromCloud()
	{
	}
	
	/// <summary>
	/// Zeroes both the current and previous totals, so a later restart also restores 0.
	/// </summary>
	public static void ClearCurrentEventStatusPerDriver()
	{
		foreach(CpuDriver driver in CpuRaceResults.MasterDriverList)
		{
			PlayerPrefs.SetFloat(driver.name + "EventTime", 0);
			PlayerPrefs.SetFloat(driver.name + "EventTimePrevious", 0);
		}		
	}
	
	public static void ClearCurrentSeasonStatusPerDriver()
	{
		foreach(CpuDriver driver in CpuRaceResults.MasterDriverList)
		{
			PlayerPrefs.SetInt(driver.name + "SeasonPoints", 0);
			PlayerPrefs.SetInt(driver.name + "SeasonPointsPrevious", 0);
		}		
	}
	
	/// <summary>
	/// Writes both the per-track record and the truck-wide PreviousTuning copy. Both use invariant
	/// formatting, so 0.5 is written as 0.5 and never 0,5, and GetTuning's parse reads it back.
	/// </summary>
	public static void SetTuning(Levels level, int track, Vehicles truck, float frontStiffness, float frontDampening, float rearStiffness, float rearDampening)
	{
		string key = string.Format("Tuning,{0},{1},{2}",  level.ToString(), track.ToString(), truck.ToString());
		string values = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", frontStiffness,frontDampening, rearStiffness, rearDampening);

		PlayerPrefs.SetString(key, values);
		SetPreviousTuning(truck, frontStiffness, frontDampening, rearStiffness, rearDampening);
	}
	
	public static void SetPreviousTuning(Vehicles truck, float frontStiffness, float frontDampening, float rearStiffness, float rearDampening)
	{
		string key = string.Format("PreviousTuning,{0}", truck.ToString());
		string values = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", frontStiffness, frontDampening, rearStiffness, rearDampening);
	
		PlayerPrefs.SetString(key, values);
	}

	/// <summary>
	/// Saves the current total as Previous before adding the driver's last time, so
	/// SetCurrentEventStatusPerDriverRestart can undo one step. Example: a total of 120 and
	/// lastTime 60 give Previous 120 and a total of 180, and a restart puts 120 back.
	/// </summary>
	public static void SetCurrentEventStatusPerDriver()
	{
		foreach(CpuDriver driver in CpuRaceResults.MasterDriverList)
		{
			float oldTime = PlayerPrefs.GetFloat(driver.name + "EventTime");
			PlayerPrefs.SetFloat(driver.name + "EventTimePrevious", oldTime);
			PlayerPrefs.SetFloat(driver.name + "EventTime", driver.lastTime + oldTime);
		}		
	}
	
	/// <summary>
	/// A missing Previous key restores 0.
	/// </summary>
	public static void SetCurrentEventStatusPerDriverRestart()
	{
		foreach(CpuDriver driver in CpuRaceResults.MasterDriverList)
		{
			float oldTime = (PlayerPrefs.HasKey(driver.name + "EventTimePrevious") ? PlayerPrefs.GetFloat(driver.name + "EventTimePrevious") : 0.0f);
			PlayerPrefs.SetFloat(driver.name + "EventTime", oldTime);
		}			
	}
	
	/// <summary>
	/// Same pattern for points: 10 saved plus 5 earned gives Previous 10 and a total of 15.
	/// </summary>
	public static void SetCurrentSeasonStatusPerDriver()
	{
		foreach(CpuDriver driver in CpuRaceResults.MasterDriverList)
		{
			int oldPoints = PlayerPrefs.GetInt(driver.name + "SeasonPoints");
			PlayerPrefs.SetInt(driver.name + "SeasonPointsPrevious", oldPoints);
			PlayerPrefs.SetInt(driver.name + "SeasonPoints", driver.points + oldPoints);
		}		
	}
	
	public static void SetCurrentSeasonStatusPerDriverRestart()
	{
		foreach(CpuDriver driver in CpuRaceResults.MasterDriverList)
		{
			int oldPoints = (PlayerPrefs.HasKey(driver.name + "SeasonPointsPrevious") ? PlayerPrefs.GetInt(driver.name + "SeasonPointsPrevious") : 0);
			PlayerPrefs.SetInt(driver.name + "SeasonPoints", oldPoints);
		}			
	}
	
	/// <summary>
	/// Seasons outside the three cases write nothing.
	/// </summary>
	public static void SetSeasonFirsts(Season season, int place)
	{
		switch(season)
		{
			case Season.Season_1:
				PlayerPrefs.SetInt("Season1Place", place);
				break;
			case Season.Season_2:
				PlayerPrefs.SetInt("Season2Place", place);
				break;
			case Season.Season_3:
				PlayerPrefs.SetInt("Season3Place", place);
				break;
		}
	}
	
	public static void SetTruckUnlocks(Vehicles truck)
	{
		VehicleManager.UnlockTruck(truck);
	}
	
	public static void SetFPVUnlocked()
	{
		PlayerPrefs.SetInt("FPVUnlocked", 1);
	}
	
	public static void SetSeason3Completed()
	{
		PlayerPrefs.SetInt("Season3Completed", 1);
	}
	public static void SetSeason3JustCompleted(bool justCompleted)
	{
		if(justCompleted)
			PlayerPrefs.SetInt("Season3JustCompleted", 1);
		else
			PlayerPrefs.SetInt("Season3JustCompleted", 0);			
	}
	
	public static void SetCurrentSeason(Season season)
	{
		PlayerPrefs.SetInt("CurrentSeason", (int)season);
	}
	
	public static void SetSeason1(Season1 race)
	{		
		PlayerPrefs.SetInt("Season1", (int)race);
	}

	
	public static void SetSeason2(Season2 race)
	{		
		PlayerPrefs.SetInt("Season2", (int)race);
	}

	
	public static void SetSeason3(Season3 race)
	{		
		PlayerPrefs.SetInt("Season3", (int)race);
	}
	
	/// <summary>
	/// The cast drops any fractional milliseconds. For example, 12.5 seconds is stored as 12500,
	/// and GetTime reads it back as 12.5.
	/// </summary>
	public static void SetTime(Levels level, int track, int timeNumber, float time)
	{
		string key = string.Format("RecordTime,{0},{1},{2}",level.ToString(), track.ToString(), timeNumber.ToString());
		time *= 1000; //Convert to ms
		
		PlayerPrefs.SetInt(key, (int)time);
	}
	
	public static void SetTutorialShown()
	{
		PlayerPrefs.SetInt("FirstPlay", 1);
	}
	
	public static void SetWantsGPGS(bool doesWant)
	{
		if(doesWant)
			PlayerPrefs.SetInt("WantsGPGS", 1);
		else
			PlayerPrefs.SetInt("WantsGPGS", 0);
	}
	
	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key. So any positive medal is stored the first
	/// time, and a lower medal never replaces a higher one.
	/// </summary>
	public static void SetMedalEarned(string track, int medal)
	{
		if(medal > PlayerPrefs.GetInt("Medal," + track))
			PlayerPrefs.SetInt("Medal," + track, medal);
	}
	
	/// <summary>
	/// Keeps the three record slots ordered fastest first. If slot 1 is unset, the time goes
	/// straight into slot 1. Otherwise, walking the slots in order, a slot that reads below one
	/// second (including -1 for unset) takes the time. At the first slot slower than the new time,
	/// the older times move down one place. Example: stored 60, 70, 80 and a new 55 give 55, 60,
	/// 70, and 80 is dropped. A time slower than all three filled slots is not stored.
	/// </summary>
	public static void SetHighScoreInfo(Levels level, int track, float time)
	{
		if(!PlayerPrefs.HasKey(string.Format("RecordTime,{0},{1},{2}",level.ToString(), track.ToString(), (1).ToString())))
		{
			SetTime(level, track, 1, time);	
		}
		else
		{
			var times = GetHighScoreInfo(level, track);
			
			for(int i = 0; i < 3; i++)
			{
				if(times[i] < 1.0f)
				{
					SetTime(level, track, i+1, time);
					break;
				}
				else if(time < times[i])
				{
					SetTime(level, track, i+1, time);
					if(i+1 < 3) SetTime(level, track, i+2, times[i]);
					if(i+1 < 3) SetTime(level, track, i+3, times[i+1]);
					break;
				}
			}
		}
		
		// The score is posted whether or not it entered the local table. It is posted only when
		// signed in and either HasGPGSVersion is set or the platform is Android.
		if(GameManager.GPGSSignedIn)
		{
			if(GameManager.HasGPGSVersion || Application.platform == RuntimePlatform.Android)
				PlayServicesManager.PostScore(time);
		}
	}
}
