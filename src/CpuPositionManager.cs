/*
 * Simulates a rival field for one race round. GetTimes spreads twenty finishing times above a base
 * time, and GetDriverPositions draws the rivals into an order by weighted random selection without
 * replacement. RunRound slots the player in by time, gives each entry a time and points, and
 * copies them into MasterDriverList sorted by time. All state lives in static lists shared across
 * calls. RunRound needs CareerManager.BaseTime set first and expects MasterDriverList to already
 * hold an entry for every name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random=System.Random;

public static class CpuRaceResults {
    /// <summary>
    /// Per-place offsets used by GetTime; the gaps between them widen further down the order, so
    /// later places fall further behind.
    /// </summary>
    public enum Splits {
        None = 0,
        Place1 = 1,
        Place2 = 2,
        Place3 = 3,
        Place4 = 5,
        Place5 = 7,
        Place6 = 10,
        Place7 = 13,
        Place8 = 17,
        Place9 = 21,
        Place10 = 26,
        Place11 = 32,
        Place12 = 38,
        Place13 = 44,
        Place14 = 51,
        Place15 = 58,
        Place16 = 66,
        Place17 = 74,
        Place18 = 84,
        Place19 = 96,
        Place20 = 111,
    }
    private const int maxTimes = 10;

    public static int seed = DateTime.Now.Millisecond;
    private static Random _rand = new Random();

    public static List<CpuDriver> MasterDriverList = new List<CpuDriver>();
    private static List<CpuDriver> DriverListPool = new List<CpuDriver>();
    private static List<CpuDriver> DriverListUnselected;
    public static List<CpuDriver> DriverPositions = new List<CpuDriver>();

    /// <summary>
    /// Enum.GetValues returns the values in ascending order, so indexes 1 to 20 skip None and cover
    /// Place1 to Place20. The final sort is needed because the random jitter can swap neighbouring
    /// times.
    /// </summary>
    public static List<float> GetTimes(float baseGoldTimeInSeconds) {
        int[] splits = (int[]) Enum.GetValues(typeof (Splits));
        var times = new List<float>();
        for (int i = 1; i <= 20; i++) {
            times.Add(GetTime(baseGoldTimeInSeconds, splits[i]));
        }

        times.Sort();
        return times;
    }

    /// <summary>
    /// Time = base + split * (base / 120) + a random 0 to split / 2. Example: a 120 s base and
    /// Place4 (5) gives 120 + 5 + 0..2.5, so 125 to 127.5 s; a 60 s base halves the step to 0.5 s
    /// per split unit.
    /// </summary>
    private static float GetTime(float baseGoldTimeInSeconds, int placeSplit) {
        float timeLimit = 2 * 60f;
        float increment = baseGoldTimeInSeconds / timeLimit;
        return baseGoldTimeInSeconds + placeSplit * increment +
                UnityEngine.Random.Range(0, placeSplit / 2.0f);
    }

    /// <summary>
    /// Draws every pooled driver exactly once: each pass sums the weights still unselected, and
    /// GetCpuDriver removes its pick, so heavier drivers tend to land nearer the front. Afterwards
    /// dnf drivers move to the end in their drawn order; the loop walks the original list while it
    /// edits the copy.
    /// </summary>
    public static List<CpuDriver> GetDriverPositions() {
        DriverPositions.Clear();
        CreateDriverList();
        DriverListUnselected = new List<CpuDriver>();
        DriverListUnselected.AddRange(DriverListPool);
        int count = DriverListPool.Count;
        for (int i = 0; i < count; i++) {
            int totalWeight = 0;
            foreach (CpuDriver driver in DriverListUnselected) {
                totalWeight += driver.weight;
            }
            DriverPositions.Add(GetCpuDriver(totalWeight));
        }

        List<CpuDriver> tempList = new List<CpuDriver>();
        tempList.AddRange(DriverPositions);
        foreach (CpuDriver driver in DriverPositions) {
            if (driver.dnf) {
                tempList.Remove(driver);
                tempList.Add(driver);
            }
        }
        DriverPositions = tempList;

        return DriverPositions;
    }

    /// <summary>
    /// Refills the pool with new CpuDriver objects, so weights and retirement rolls are fresh on
    /// every call.
    /// </summary>
    public static List<CpuDriver> CreateDriverList() {
        DriverListPool.Clear();
        DriverListPool.Add(new CpuDriver("Dana Whitcombe", 1, maxTimes, 100));
        DriverListPool.Add(new CpuDriver("Morgan Pell", 1, maxTimes, 95));
        DriverListPool.Add(new CpuDriver("Everett Whitcombe", 1, maxTimes, 90));
        DriverListPool.Add(new CpuDriver("Tyler Ashdown", 1, maxTimes, 85));
        DriverListPool.Add(new CpuDriver("Glen Marrow", 1, maxTimes, 80));
        DriverListPool.Add(new CpuDriver("Cole Verhagen", 1, maxTimes, 75));
        DriverListPool.Add(new CpuDriver("Owen Tate", 1, maxTimes, 70));
        DriverListPool.Add(new CpuDriver("Reid Farnsby", 1, 20, 65));
        DriverListPool.Add(new CpuDriver("Neil Castrell", 1, 20, 60));
        DriverListPool.Add(new CpuDriver("Hugo Lind", 1, 20, 55));
        DriverListPool.Add(new CpuDriver("Sam Brightwell", 1, 20, 50));
        DriverListPool.Add(new CpuDriver("Troy Kessling", 1, 20, 45));
        DriverListPool.Add(new CpuDriver("Rafael Ortiga", 1, 20, 40));
        DriverListPool.Add(new CpuDriver("Wade Colter", 1, 20, 35));
        DriverListPool.Add(new CpuDriver("RJ Ortiga", 1, 20, 30));
        DriverListPool.Add(new CpuDriver("Al Duncombe", 1, 20, 25));
        DriverListPool.Add(new CpuDriver("Vince Palomer", 1, 20, 20));
        DriverListPool.Add(new CpuDriver("Piet VanDerhoek", 1, 20, 15));
        DriverListPool.Add(new CpuDriver("Lyle Quinlan", 1, 20, 10));
        DriverListPool.Add(new CpuDriver("Brent Hollis", 1, 20, 5));
        return DriverListPool;
    }


    /// <summary>
    /// Walks the unselected list, subtracting each weight until the roll falls inside one. Example:
    /// weights 150 and 100, total 250, roll 170: 170 is not below 150, so it drops to 20, which is
    /// below 100 and picks the second driver. The roll runs from 0 to totalWeight - 1.
    /// </summary>
    public static CpuDriver GetCpuDriver(int totalWeight) {
        int randomNumber = _rand.Next(0, totalWeight);
        CpuDriver selectedDriver = null;
        foreach (CpuDriver driver in DriverListUnselected) {
            if (randomNumber < driver.weight) {
                selectedDriver = driver;
                break;
            }
            else {
                randomNumber -= driver.weight;
            }
        }
        DriverListUnselected.Remove(selectedDriver);
        return selectedDriver;
    }

    /// <summary>
    /// The player's slot is the index of the first sorted time the player beats, or the end when
    /// the player beats none. The player's time and entry are then inserted at that index into both
    /// lists, so times and drivers stay aligned by index.
    /// </summary>
    public static void RunRound(float playerTime) {
        var goldTimes = GetTimes(CareerManager.BaseTime);
        int playerPosition = goldTimes.Count;
        int place = 0;
        foreach (float time in goldTimes) {
            if (playerTime < time) {
                playerPosition = place;
                break;
            }
            place++;
        }
        List<CpuDriver> drivers = GetDriverPositions();

        var playerDriver = new CpuDriver("You", 0, 0, 0);
        playerDriver.lastTime = playerTime;
        goldTimes.Insert(playerPosition, playerTime);
        drivers.Insert(playerPosition, playerDriver);
        MasterDriverList.Insert(playerPosition, playerDriver);
        float firstTime = 0;
        float lastTime = 0;
        int last = 0;
        place = 0;
        // Entries that finish take the time at their own index, so lastTime and last end up as the
        // slowest finisher's time and index.
        foreach (CpuDriver d in drivers) {
            if (d != null) {
                if (d.dnf) {
                    d.lastTime = 0;
                }
                else {
                    d.lastTime = goldTimes[place];
                    lastTime = goldTimes[place];
                    last = place;
                }
                place++;
            }
        }

        firstTime = drivers[0].lastTime;

        // Points run linearly from 1000 for the winner down to 100 for the last finisher. Example:
        // first 60 s and last 90 s give scale 30, so a 75 s finisher gets (90 - 75) * 30 + 100 =
        // 550.
        float scale = 900f/(lastTime - firstTime);
        place = 0;
        foreach (CpuDriver driver in drivers) {
            if (place == 0) {
                driver.points = 1000;
            }
            else if (place == last) {
                driver.points = 100;
            }
            else if (driver.dnf) {
                driver.points = 0;
            }
            else {
                driver.points = ((int) ((lastTime - driver.lastTime)*scale)) + 100;
            }
            // Results are copied onto the MasterDriverList entry with the same name, so each name
            // has to be present there.
            var master = MasterDriverList.Find(item => item.name == driver.name);
            master.points = driver.points;
            master.lastTime = driver.lastTime;
            
            master.dnf = driver.dnf;
            place++;
        }
        MasterDriverList.Sort((item, item2) => item.lastTime.CompareTo(item2.lastTime));
        
    }
}

/// <summary>
/// One rival entry. Each instance seeds its own Random from the shared CpuRaceResults.seed, which
/// the constructor then advances, so drivers built in a row get different seeds.
/// </summary>
public class CpuDriver {
    public string name;
    public int bestPlace;
    public int worstPlace;
    public bool dnf;
    public int points;
    public float lastTime;
    public int weight = 50;
    private Random rand = new Random(CpuRaceResults.seed);

    public CpuDriver(string name, int bestPlace, int worstPlace, int weight) {
        int dnfChance = 0;
        int retirementChance = 15;
        // A roll of 0 to 15 out of 0 to 99 (16 percent) adds 60 to the weight, on top of the flat
        // 50.
        int roll = this.rand.Next(0, 100);
        if (roll <= retirementChance) {
            dnfChance = 60;
        }

        CpuRaceResults.seed += DateTime.Now.Millisecond;
        this.name = name;
        this.bestPlace = bestPlace;
        this.worstPlace = worstPlace;
        this.weight = weight + dnfChance + 50;
    }
}
