/*
 * Copies the music and SFX slider values into GameManager's volumes whenever either slider
 * changes.
 */
using UnityEngine;

public class Sound : MonoBehaviour {
	
	public UISlider music;
	public UISlider sfx;
	
	void Start() {
		music.onValueChange += MusicChange;
		sfx.onValueChange += SfxChange;
	}
	
	void MusicChange(float val) {
		GameManager.Music = val;
	}
	
	void SfxChange(float val) {
		GameManager.SFX = val;
	}
}
