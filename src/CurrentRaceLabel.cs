/*
 * On each enable, fills this object's UILabel with the current race name: in career mode the
 * progress value of the current season, otherwise the selected track name.
 */
using UnityEngine;

public class CurrentRaceLabel : MonoBehaviour {

  private UILabel label;

  void OnEnable()
  {
    label = gameObject.GetComponent<UILabel>();
    if (GameManager.SelectedGameMode == GameModes.Career)
    {
      switch (CareerManager.CareerProgress)
      {
        case Season.Season_1:
          // Enum names become display text by uppercasing them and turning underscores into
          // spaces; a CareerProgress outside the three seasons leaves the text as it was.
          label.text = CareerManager.Season1Progress.ToString().ToUpper().Replace('_', ' ');
          break;
        case Season.Season_2:
          label.text = CareerManager.Season2Progress.ToString().ToUpper().Replace('_', ' ');
          break;
        case Season.Season_3:
          label.text = CareerManager.Season3Progress.ToString().ToUpper().Replace('_', ' ');
          break;

      }
    }
    else {
      label.text = GameManager.GetSelectedTrackName(false).ToUpper().Replace('_', ' ');
    }
    
  }

}
