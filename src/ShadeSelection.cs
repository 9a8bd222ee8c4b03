/*
 * Gives the note and text widgets their start colours while this object is enabled and their tint
 * colours when it is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadeSelection : MonoBehaviour {
	
	public List<UIWidget> notes;
	public List<UIWidget> texts;
	
	public Color tintNotes;
	public Color tintText;
	
	public Color startColorNotes;
	public Color startColorText;
	
	void Start () {

	}
	
	void OnEnable() {
		foreach(UIWidget widget in notes) {
			widget.color = startColorNotes;
		}
		
		foreach(UIWidget widget in texts) {
			widget.color = startColorText;
		}
	}
	
	void OnDisable() {
		foreach(UIWidget widget in notes) {
			widget.color = tintNotes;
		}
		
		foreach(UIWidget widget in texts) {
			widget.color = tintText;
		}
	}
}
