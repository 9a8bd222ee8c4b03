/*
 * Switches menu screens on click, or automatically after start. It hides the parent panel and
 * shows the target panel; with no target it loads the named scene, sending players who have not
 * seen the tutorial to it first.
 */
using UnityEngine;
using System.Collections;

public class ChangeScreens : MonoBehaviour
{
	public GameObject switchToPanel;
	public GameObject parentPanel;
	public string sceneName;

	public bool autoChangeAfterDelay	= false;
	public float autoDelayTime;

	public bool changeAfterDelay;
	public float delayTime;

	void OnClick()
	{
		if (changeAfterDelay) {
			StartCoroutine(Delay(delayTime));
			return;
		}

		Change ();
	}
	
	// Use this for initialization
	void Start()
	{
		if (autoChangeAfterDelay) {
			StartCoroutine(Delay (autoDelayTime));
		}
	}

	void Change()
	{
		parentPanel.SetActive(false);

		if (switchToPanel != null) {
			switchToPanel.SetActive(true);
			return;
		}

		parentPanel.SetActive (true);
		
		// Any tutorial flag other than 1 counts as not shown.
		if(SaveManager.GetTutorialShown() == 1) {
			Application.LoadLevelAsync(sceneName);
		} else {
			Application.LoadLevelAsync("Tutorial1");
		}
	}

	IEnumerator Delay(float time)
	{
		yield return new WaitForSeconds(time);
		Change ();
	}
}
