/*
 * On each enable, hides the labels and stickers of all four events, then shows the sticker and
 * labels of the selected level only. England uses the valleys group, and a level outside the four
 * cases leaves everything hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrentEventLabels : MonoBehaviour {

  public List<UILabel> badlands;
  public List<UILabel> koh;
  public List<UILabel> stampede;
  public List<UILabel> valleys;

  public UISprite badlandsSticker;
  public UISprite kohSticker;
  public UISprite stampedeSticker;
  public UISprite valleysSticker;

  void OnEnable()
  {

    foreach (UILabel go in koh)
    {
      go.gameObject.SetActive(false);
    }

    foreach (UILabel go in badlands)
    {
      go.gameObject.SetActive(false);
    }

    foreach (UILabel go in stampede)
    {
      go.gameObject.SetActive(false);
    }

    foreach (UILabel go in valleys)
    {
      go.gameObject.SetActive(false);
    }

    badlandsSticker.gameObject.SetActive(false);
    kohSticker.gameObject.SetActive(false);
    stampedeSticker.gameObject.SetActive(false);
    valleysSticker.gameObject.SetActive(false);

    // Hiding everything first keeps labels from a previously selected event from staying visible
    // when the object is enabled again.
    switch (GameManager.SelectedLevel)
    {
      case Levels.KOH:
        kohSticker.gameObject.SetActive(true);
        foreach (UILabel go in koh)
        {
          go.gameObject.SetActive(true);
        }
        break;

      case Levels.Badlands:
        badlandsSticker.gameObject.SetActive(true);
        foreach (UILabel go in badlands)
        {
          go.gameObject.SetActive(true);
        }
        break;

      case Levels.England:
        valleysSticker.gameObject.SetActive(true);
        foreach (UILabel go in valleys)
        {
          go.gameObject.SetActive(true);
        }
        break;

      case Levels.Stampede:
        stampedeSticker.gameObject.SetActive(true);
        foreach (UILabel go in stampede)
        {
          go.gameObject.SetActive(true);
        }
        break;
    }
  }
}
