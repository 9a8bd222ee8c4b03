/*
 * Loads the gameplay scene or the main menu additively, depending on GameManager.isFromGameplay,
 * and destroys its own object when the scene-loaded event fires.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {
	
	public bool isComingFromMainMenu = true;
	
	void OnEnable() {
		EventManager.OnSceneLoaded += RemoveLoadingScene;
	}
	
	void OnDisable() {
		EventManager.OnSceneLoaded -= RemoveLoadingScene;
	}
	
	void Start() {
		if(GameManager.isFromGameplay == false) {
			string sceneToLoad = "Master Level";
			Application.LoadLevelAdditiveAsync(sceneToLoad);
		}else {
			string sceneToLoad = "MainMenu";
			Application.LoadLevelAdditiveAsync(sceneToLoad);
		}
	}
	
	void RemoveLoadingScene() {
		Destroy(gameObject);
	}
}
