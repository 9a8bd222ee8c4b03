/*
 * Menu button that opens Play Game Services screens. On enable, it hooks its GetButtonPress event
 * and hides itself unless there is internet and either a GPGS build or Android. A press shows the
 * sign-in panel when the player is not signed in. Otherwise it opens achievements, all
 * leaderboards, or the leaderboard for the selected track.
 */
using UnityEngine;

public class GPGSButtons : MonoBehaviour {
    public enum GPGSType {
        Leaderboards,
        CurrentLeaderboard,
        Achievements,
        Main
    }

    public GPGSType type;
    GetButtonPress button;

    void OnEnable() {
        button = gameObject.GetComponent<GetButtonPress>();
        button.OnPressed += ShowGPGS;

		if (GameManager.HasInternet && (GameManager.HasGPGSVersion || Application.platform == RuntimePlatform.Android)) {
		} else {
            gameObject.SetActive(false);
		}
    }

    void OnDisable() {
        button.OnPressed -= ShowGPGS;
    }

    void Start() {
        button = gameObject.GetComponent<GetButtonPress>();
    }

    void ShowGPGS(GameObject sender) {
        Debug.Log("GPGS signed in:" + GameManager.GPGSSignedIn);
        if (!GameManager.GPGSSignedIn) {
            GameObject.FindGameObjectWithTag("GPGS").GetComponent<ButtonGPGSSignIn>().GPGSPanel.SetActive(true);
        }
        else {
            switch(type){
      			case GPGSType.Achievements:
      				PlayGameServices.showAchievements();
      				break;
      			case GPGSType.CurrentLeaderboard:
      				// Underscores in the selected track name are replaced with spaces before the
      				// name is used as the Leaderboards key.
      				PlayGameServices.showLeaderboard(LevelManager.Leaderboards[GameManager.GetSelectedTrackName(false).Replace('_', ' ')],GPGLeaderboardTimeScope.AllTime);
      				break;
     			case GPGSType.Leaderboards:
      				PlayGameServices.showLeaderboards();
      				break;
                case GPGSType.Main:
      				break;
      		}    
        }
    }
}
