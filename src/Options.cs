/*
 * Shows one of four option panels at a time. Each button's handler passes its own panel to
 * ActivatePanel, which turns that panel on and every other listed panel off. The panel list is
 * filled in Start, so a press handled before Start has run finds it empty and changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Options : MonoBehaviour {
	
	public UIGrid menu;
	
	public GetButtonPress generalButton;
	public GetButtonPress controlsButton;
	public GetButtonPress creditsButton;
	public GetButtonPress sponsorsButton;
	
	public UIPanel generalPanel;
	public UIPanel controlsPanel;
	public UIPanel creditsPanel;
	public UIPanel sponsorsPanel;
	
	List<UIPanel> panels = new List<UIPanel>();
	List<GetButtonPress> buttons = new List<GetButtonPress>();
	
	void OnEnable() {
		generalButton.OnPressed += GeneralPressed;
		controlsButton.OnPressed += ControlsPressed;
		creditsButton.OnPressed += CreditsPressed;
		sponsorsButton.OnPressed += SponsorsPressed;
	}
	
	void OnDisable() {
		generalButton.OnPressed -= GeneralPressed;
		controlsButton.OnPressed -= ControlsPressed;
		creditsButton.OnPressed -= CreditsPressed;
		sponsorsButton.OnPressed -= SponsorsPressed;
	}
	
	void Start () {
		panels.Add(generalPanel);
		panels.Add(controlsPanel);
		panels.Add(creditsPanel);
		panels.Add(sponsorsPanel);
		
		buttons.Add(generalButton);
		buttons.Add(controlsButton);
		buttons.Add(creditsButton);
		buttons.Add(sponsorsButton);
	}
	
	void GeneralPressed(GameObject sender) {
		ActivatePanel(generalPanel);
	}
	
	void ControlsPressed(GameObject sender) {
		ActivatePanel(controlsPanel);
	}
	
	void CreditsPressed(GameObject sender) {
		ActivatePanel(creditsPanel);
	}
	
	void SponsorsPressed(GameObject sender) {
		ActivatePanel(sponsorsPanel);
	}
	
	/// <summary>
	/// Panels are matched with Equals, and only those added to the list in Start are switched.
	/// </summary>
	void ActivatePanel(UIPanel selectedPanel) {
		foreach(UIPanel panel in panels) {
			if(selectedPanel.Equals(panel)) {
				panel.gameObject.SetActive(true);
			}else {
				panel.gameObject.SetActive(false);
			}
		}
	}
}
