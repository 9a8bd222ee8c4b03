/*
 * Sets GameManager's selected game mode to this object's value each time it is enabled.
 */
using UnityEngine;

public class SetGameMode : MonoBehaviour {
	public GameModes gameMode;
	
	void OnEnable() {
		GameManager.SelectedGameMode = this.gameMode;
	}
}
