/*
 * Hides a parent panel and shows a regular, event-final or series-final result screen, either on
 * click (optionally after a delay) or automatically after a delay from Start; when marked final,
 * it also hides the main-menu button on each enable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChangeScreensGameplay : MonoBehaviour {

  public GameObject regularRace;
  public GameObject finalRaceOfEvent;
  public GameObject finalRaceOfSeries;
  public GameObject parentPanel;
  public bool autoChangeAfterDelay = false;
  public float autoDelayTime;
  public bool changeAfterDelay = false;
  public float delayTime;

  public bool isFinal = false;
  public GameObject mainMenuButton;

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

  void OnEnable()
  {
    if (isFinal)
    {
      // The button is optional, and an unassigned reference is skipped.
      if (mainMenuButton)
      {
        mainMenuButton.SetActive(false);
      }
    }
  }

  void Change() 
  {
    parentPanel.SetActive(false);

    // The series flag is checked before the track, so a series final that is also the level's last
    // track shows the series screen rather than the event screen.
    if (GameManager.isFinalOfSeries)
    {
      finalRaceOfSeries.SetActive(true);
    }
    else if (GameManager.SelectedTrack == GameManager.GetLevelLength())
    {
      finalRaceOfEvent.SetActive(true);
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
