/*
 * On click, records a restart for the current event, and also for the season when isFinal is set.
 */
using UnityEngine;

public class Restart : MonoBehaviour {

	public bool isFinal;

	void OnClick()
	{

		SaveManager.SetCurrentEventStatusPerDriverRestart();
		if (isFinal)
		{
			SaveManager.SetCurrentSeasonStatusPerDriverRestart();		
		}
	}

}
