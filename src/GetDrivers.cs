/*
 * In career mode, fills the results grid each time it is enabled. It rebuilds the master driver
 * list, sets the base time from par times, runs the round with the player's points plus time, and
 * writes drivers into entries in list order. It then saves the status per driver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GetDrivers : MonoBehaviour
{
    public List<RaceResultEntry> racerItems;
    public ParTimes parTimes;

    void OnEnable()
    {
        if (GameManager.SelectedGameMode == GameModes.Career)
        {
            CpuRaceResults.MasterDriverList.Clear();
            CpuRaceResults.MasterDriverList.AddRange(CpuRaceResults.CreateDriverList());
            CareerManager.BaseTime = parTimes.SetBaseTime();
            CpuRaceResults.RunRound(GameManager.points + GameManager.time);
            int index = 1;
            foreach (CpuDriver driver in CpuRaceResults.MasterDriverList)
            {
                PopulateResultsGrid(driver, index);
                index++;
            }
            SaveManager.SetCurrentEventStatusPerDriver();
        }
    }

    void PopulateResultsGrid(CpuDriver driver, int index)
    {
        // index is 1-based, so driver n fills racerItems[n - 1]; racerItems needs at least as many
        // entries as there are drivers.
        RaceResultEntry item = racerItems[index - 1];
        item.name.text = driver.name.ToUpper();
        item.time.text = "TIME: " + Utilities.CalcTimeString(driver.lastTime);
        item.dnf.gameObject.SetActive(driver.dnf);

        if (driver.name.Equals("You"))
        {
            item.name.color = new Color32(160, 0, 0, 255);
            item.time.color = new Color32(160, 0, 0, 255);
            item.place.color = new Color32(160, 0, 0, 255);
            // The old centering component is removed and a new one is added a frame later,
            // starting at the player's row, so the grid scrolls to the player.
            Destroy(gameObject.GetComponent<UICenterOnChild>());
            StartCoroutine(AddCenter(index - 1));
        }
        else
        {
            item.name.color = new Color32(65, 65, 65, 255);
            item.time.color = new Color32(65, 65, 65, 255);
            item.place.color = new Color32(65, 65, 65, 255);
        }
    }

    IEnumerator AddCenter(int index)
    {
        yield return null;
        UICenterOnChild center = gameObject.AddComponent<UICenterOnChild>();
        center.startIndex = index;
    }
}
