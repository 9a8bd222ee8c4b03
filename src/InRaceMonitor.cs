/*
 * Collects achievement callbacks and fires them when the component is disabled, if the player is
 * signed in to Play Games and never pressed this object.
 */
using UnityEngine;
using System;

public class InRaceMonitor : MonoBehaviour {
	private Action achievementToFire;
	private bool wasFired = false;
	private bool wasFinished = false;
	private bool isControl = false;

	public void AddAchievement(Action achievementMethod, bool control) {
		isControl = control;
		achievementToFire += achievementMethod;
	}

	void OnPress() {
		wasFired = true;
	}

	void Finished() {
		wasFinished = true;
	}

	void OnEnable() {
		EventManager.OnFinished += Finished;
	}

	void OnDisable() {
		EventManager.OnFinished -= Finished;
		// Control achievements also need the race to have finished, while others fire on disable
		// alone; the component then destroys itself either way.
		if(GameManager.GPGSSignedIn && !wasFired) {
			if(isControl) {
				if(wasFinished)
					achievementToFire();
			}
			else
				achievementToFire();
		}
		Destroy(this);
	}
}
