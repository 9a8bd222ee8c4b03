/*
 * On click, records the finished season's placing and grants its achievements, then clears the
 * series-final flag and the saved per-driver season status.
 */
using UnityEngine;

public class ClearSeasonData : MonoBehaviour {

  void OnClick()
  {
    // Each case handles the season before the one CareerProgress holds: Season_2 records Season_1,
    // Season_3 records Season_2, and Season_1 wraps round to record Season_3. Any other value
    // records nothing, but the clearing below still runs.
    switch (CareerManager.CareerProgress)
    {
      case Season.Season_2:
        AchievementManager.CompleteSeason1();
        if (CareerManager.CurrentSeasonPlace == 1)
        {
          AchievementManager.CompleteSeason1InFirst();
        }
        SaveManager.SetSeasonFirsts(Season.Season_1, CareerManager.CurrentSeasonPlace);
        break;

      case Season.Season_3:
        AchievementManager.CompleteSeason2();
        if (CareerManager.CurrentSeasonPlace == 1)
        {
          AchievementManager.CompleteSeason2InFirst();
        }
        SaveManager.SetSeasonFirsts(Season.Season_2, CareerManager.CurrentSeasonPlace);
        break;

      case Season.Season_1:
        SaveManager.SetSeasonFirsts(Season.Season_3, CareerManager.CurrentSeasonPlace);
        AchievementManager.CompleteSeason3();
        if (CareerManager.CurrentSeasonPlace == 1)
        {
          AchievementManager.CompleteSeason3InFirst();
          // Only a first place in the third season also grants the all-three-seasons achievement.
          AchievementManager.CompleteAllThreeSeasonsInFirst();
        }
        break;
    }

    GameManager.isFinalOfSeries = false;

    SaveManager.ClearCurrentSeasonStatusPerDriver();
  }
}
