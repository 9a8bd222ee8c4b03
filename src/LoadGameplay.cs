/*
 * On click, saves preferences, marks the trip as not coming from gameplay, and loads the Loading
 * scene.
 */
using UnityEngine;

public class LoadGameplay : MonoBehaviour {
	
	public string sceneToLoad = "Master Level";
	
	void OnClick() {
		PlayerPrefs.Save();
		GameManager.isFromGameplay = false;
		Application.LoadLevel("Loading");
	}
}
