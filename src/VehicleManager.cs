/*
 * Holds the current vehicle choice and stores truck unlocks in PlayerPrefs as one int flag per
 * truck, where nonzero means unlocked. BuildNew seeds the flags once with only Stock open,
 * UnlockTruck sets a flag to 1, and IsTruckUnlocked reads it back. SaveManager's truck unlock
 * methods forward to these, and SaveManager.GetTuning reads SelectedVehicle.
 */
using UnityEngine;
using System.Collections.Generic;

public static class VehicleManager
{	
	public static GameObject CurrentVehicle;
    public static Vehicles SelectedVehicle = Vehicles.Stock;
    public static int SelectedSkin = 1;
    public static List<GameObject> VehicleModels = new List<GameObject>();
    public static Vehicles UnlockedVehicle = Vehicles.Side_X_Side_2;
	public static SoftJointLimit front, rear;

    /// <summary>
    /// Guarded by the StockUnlock key, so existing unlocks survive later calls.
    /// </summary>
    public static void BuildNew()
    {
        if (!PlayerPrefs.HasKey("StockUnlock"))
        {
            PlayerPrefs.SetInt("StockUnlock", 1);
            PlayerPrefs.SetInt("ModifiedUnlock", 0);
            PlayerPrefs.SetInt("UnlimitedUnlock", 0);
            PlayerPrefs.SetInt("RockBuggyUnlock", 0);
            PlayerPrefs.SetInt("SXS2Unlock", 0);
            PlayerPrefs.SetInt("SXS4Unlock", 0);
        }
    }

    /// <summary>
    /// Stock has no case here and is opened only by BuildNew. Values not listed write nothing.
    /// </summary>
    public static void UnlockTruck(Vehicles truck)
    {
        switch (truck)
        {
            case Vehicles.Modified:
                PlayerPrefs.SetInt("ModifiedUnlock", 1);
                break;
            case Vehicles.Unlimited:
                PlayerPrefs.SetInt("UnlimitedUnlock", 1);
                break;
            case Vehicles.Rock_Buggy:
                PlayerPrefs.SetInt("RockBuggyUnlock", 1);
                break;
            case Vehicles.Side_X_Side_2:
                PlayerPrefs.SetInt("SXS2Unlock", 1);
                break;
            case Vehicles.Side_X_Side_4:
                PlayerPrefs.SetInt("SXS4Unlock", 1);
                break;
        };
    }

    /// <summary>
    /// A missing key reads as 0 and so counts as locked. Enum values outside the six cases return
    /// false.
    /// </summary>
    public static bool IsTruckUnlocked(Vehicles truck)
    {
        bool IsUnlocked = false;
        switch (truck)
        {
            case Vehicles.Stock:
                IsUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("StockUnlock"));
                break;
            case Vehicles.Modified:
                IsUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("ModifiedUnlock"));
                break;
            case Vehicles.Unlimited:
                IsUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("UnlimitedUnlock"));
                break;
            case Vehicles.Rock_Buggy:
                IsUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("RockBuggyUnlock"));
                break;
            case Vehicles.Side_X_Side_2:
                IsUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("SXS2Unlock"));
                break;
            case Vehicles.Side_X_Side_4:
                IsUnlocked = ConvertFromIntToBool(PlayerPrefs.GetInt("SXS4Unlock"));
                break;
        };
        return IsUnlocked;
    }

    /// <summary>
    /// Any nonzero value, not only 1, counts as unlocked.
    /// </summary>
    private static bool ConvertFromIntToBool(int number)
    {
        bool IsUnlocked = false;
        if (number == 0)
            IsUnlocked = false;
        else
            IsUnlocked = true;

        return IsUnlocked;
    }
}
