/*
 * Fires every achievement callback added through AddAchievement each time this object is pressed.
 */
using UnityEngine;
using System;

public class InTutorialMonitor : MonoBehaviour {
	private Action achievementToFireTutorial;
	private bool wasFired = false;

	public void AddAchievement(Action achievementMethod) {
		achievementToFireTutorial += achievementMethod;
	}

	void OnPress() {
		achievementToFireTutorial();
	}
}
