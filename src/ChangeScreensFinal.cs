/*
 * Hides a parent panel and shows one of three result screens, either on click (optionally after a
 * delay) or automatically after a delay from Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeScreensFinal : MonoBehaviour {

  public GameObject regularRace;
  public GameObject finalRaceOfEvent;
  public GameObject finalRaceOfSeries;
  public GameObject parentPanel;
  public bool autoChangeAfterDelay = false;
  public float autoDelayTime;
  public bool changeAfterDelay = false;
  public float delayTime;

  void OnClick()
  {
    if (changeAfterDelay)
    {
      StartCoroutine(Delay(delayTime));
    }
    else
    {
      Change();
    }
  }

  void Start()
  {
    if (autoChangeAfterDelay)
    {
      StartCoroutine(Delay(autoDelayTime));
    }
  }

  void Change() 
  {
    parentPanel.SetActive(false);

    // On the level's last track, KOH shows the series-final screen and other levels show the
    // event-final one; e.g. with a level length of 5, track 5 counts as final and track 4 shows
    // the regular screen.
    if (GameManager.SelectedTrack == GameManager.GetLevelLength())
    {
      if (GameManager.SelectedLevel == Levels.KOH)
      {
        finalRaceOfSeries.SetActive(true);
      }
      else {
        finalRaceOfEvent.SetActive(true);
      }
    }
    else
    {
      regularRace.SetActive(true);
    }
  }

  IEnumerator Delay(float time)
  {
    yield return new WaitForSeconds(time);
    Change();
  }

}
