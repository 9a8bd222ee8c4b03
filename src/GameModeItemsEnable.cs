/*
 * Keeps this object active on enable only when the selected game mode matches its flag; career is
 * checked before time trials, and with neither flag set nothing changes.
 */
using UnityEngine;

public class GameModeItemsEnable : MonoBehaviour {

    public bool career;
    public bool timeTrials;

    private void OnEnable()
    {
        if (career)
        {
            if(GameManager.SelectedGameMode == GameModes.Career)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else if (timeTrials)
        {
            if (GameManager.SelectedGameMode == GameModes.TimeTrials)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

	
}
