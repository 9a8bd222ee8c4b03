/*
 * Declares shared game-wide types that have no behavior of their own: enums for settings, modes,
 * run states, levels, tracks, vehicles and seasons, a progress callback, and two plain data
 * structs. Both UnityEngine and System are imported, so the Random alias makes a bare Random mean
 * Unity's.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Any method taking a message string and a float can be assigned; nothing here fixes a range for
/// the progress value.
/// </summary>
public delegate void ProgressUpdateDelegate(string msg, float progress);

public enum OptionsOnOff {
    Off = 0,
    On = 1
}

public enum Handedness {
    Right = 0,
    Left = 1
}

public enum GameModes {
    Career = 0,
    TimeTrials
}

public enum State {
    Begin = 0,
    Countdown,
    Running,
    Finished,
    End,
    Reset,
    Restart,
    Next,
    Previous,
    Paused,
    UnPaused,
    None
}

/// <summary>
/// Numbering starts at 1, so Badlands is 2 and Baja is 5; casting 0 yields a value with no named
/// member.
/// </summary>
public enum Levels {
    Stampede = 1,
    Badlands,
    England,
    KOH,
    Baja
}

/// <summary>
/// Track enums start at 1, so Stampede_6 equals 6.
/// </summary>
public enum Stampede {
	Stampede_1 = 1,
	Stampede_2,
	Stampede_3,
	Stampede_4,
	Stampede_5,
	Stampede_6
}

public enum England {
    King_of_the_Valleys_1 = 1,
    King_of_the_Valleys_2,
    King_of_the_Valleys_3,
    King_of_the_Valleys_4,
    King_of_the_Valleys_5,
    King_of_the_Valleys_6
}

public enum Vehicles
{
    Stock = 0,
    Modified,
    Unlimited,
    Rock_Buggy,
    Side_X_Side_2,
    Side_X_Side_4
}

public enum KOH {
    Outer_Limits_Short = 1,
    Wrecking_Ball_Short,
    Backdoor_Short,
    Outer_Limits_Long,
    Wrecking_Ball_Long,
    Backdoor_Long
}

public enum Leaderboard
{
    None = 0,
    Level1 = 3899,
    Level2 = 3897,
    Level3 = 4057,
    Level4 = 0
}

public enum Season {
    None = 0,
    Season_1,
    Season_2,
	Season_3
}

/// <summary>
/// None takes 0, so tracks count from 1 and values differ between seasons: Outer_Limits_Long is 7
/// here, 13 in Season2 and 19 in Season3.
/// </summary>
public enum Season1 {
    None = 0,
    Stampede_1,
    Stampede_2,
    Badlands_1,
    Badlands_2,
    King_of_the_Valleys_1,
    King_of_the_Valleys_2,
	Outer_Limits_Long
}

public enum Season2 {
    None = 0,
    Stampede_1,
    Stampede_2,
    Stampede_3,
    Stampede_4,
    Badlands_1,
    Badlands_2,
    Badlands_3,
    Badlands_4,
    King_of_the_Valleys_1,
    King_of_the_Valleys_2,
    King_of_the_Valleys_3,
    King_of_the_Valleys_4,
	Outer_Limits_Long,
	Wrecking_Ball_Long
}

public enum Season3
{
	None = 0,
	Stampede_1 = 1,
	Stampede_2,
	Stampede_3,
	Stampede_4,
	Stampede_5,
	Stampede_6,
	Badlands_1,
	Badlands_2,
	Badlands_3,
	Badlands_4,
	Badlands_5,
	Badlands_6,
	King_of_the_Valleys_1,
	King_of_the_Valleys_2,
	King_of_the_Valleys_3,
	King_of_the_Valleys_4,
	King_of_the_Valleys_5,
	King_of_the_Valleys_6,
	Outer_Limits_Long,
	Wrecking_Ball_Long,
	Backdoor_Long
}

/// <summary>
/// Holds the three medal thresholds as plain integers.
/// </summary>
public struct TimeTrialsTrackTimes {
    public int gold;
	public int silver;
	public int bronze;
}

/// <summary>
/// Color32 stores each RGBA channel as a byte.
/// </summary>
public struct MedalEarned
{
    public string message;
    public string medal;
    public Color32 color;
}
