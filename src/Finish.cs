/*
 * Fills the results screen when it is enabled: race time, penalty seconds taken from
 * GameManager.points, and their total, which is also saved as the high score for the selected
 * level and track. In time trials it shows the medal for that total and picks the medal or
 * no-medal message. While the screen is active, Update watches for a leaderboard result and then
 * reveals the best-time rank.
 */
using UnityEngine;

public class Finish : MonoBehaviour {

    public UILabel time;
    public UILabel penalty;
    public UILabel total;
    public UILabel medal;
    public GameObject gotMedalMessage;
    public GameObject gotNoMedalMessage;
    public ParTimes parTimes;
    public GameObject bestTime;
    public UILabel scoreRank;
	
	void OnEnable()
	{
        Debug.Log("******GPGS signed in *********: " + GameManager.GPGSSignedIn);

        time.text = Utilities.CalcTimeString(GameManager.time);
        penalty.text = "+" + GameManager.points + " seconds";
        total.text = Utilities.CalcTimeString(GameManager.points + GameManager.time);
        SaveManager.SetHighScoreInfo(GameManager.SelectedLevel, GameManager.SelectedTrack, GameManager.points + GameManager.time);

        if(GameManager.SelectedGameMode == GameModes.TimeTrials)
        {
            MedalEarned medal = parTimes.SetMedalEarned(GameManager.time + GameManager.points);
            this.medal.text = medal.medal;
            this.medal.color = medal.color;

            // A fully transparent black colour is how a no-medal result is recognised here.
            if (this.medal.color == new Color32(0, 0, 0, 0))
            {
                gotMedalMessage.SetActive(false);
                gotNoMedalMessage.SetActive(true);
            }
            else
            {
                gotMedalMessage.SetActive(true);
                gotNoMedalMessage.SetActive(false);
            }

			WWW toodaSucks = new WWW("http://stats.example/?ddownload=10794");
        }
        else
        {
			WWW toodaSucks1 = new WWW("http://stats.example/?ddownload=10793");
        }
	}

    private void OnDisable()
    {
        // Restores the rank placeholder and hides the best-time element, so the next time-trial
        // finish does not show the last rank.
        if (GameManager.SelectedGameMode == GameModes.TimeTrials)
        {
            scoreRank.text = "...";
            bestTime.SetActive(false);
        }
    }

    private void Update()
    {
        if (GameManager.GPGSSignedIn && PlayServicesManager.scoreMessage != string.Empty)
        {
            bestTime.SetActive(true);
            scoreRank.text = PlayServicesManager.rankMessage;
            // Clearing scoreMessage makes the rank appear once for each new score message, while
            // the text shown comes from rankMessage.
            PlayServicesManager.scoreMessage = string.Empty;
        }
    }


}
