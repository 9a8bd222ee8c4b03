/*
 * Fires EventManager.FireFinished once when the collider named Gate Triggerer enters, then ignores
 * later entries until the next-track event clears the latch. Handlers are attached on enable and
 * removed on disable.
 */
using UnityEngine;

public class Finish_Line_Trigger : MonoBehaviour {
    private bool turnedOff = false;

    void OnEnable() {
        EventManager.OnNextTrack += ResetGates;
    }

    void OnDisable() {
        EventManager.OnNextTrack -= ResetGates;
    }

    void OnTriggerEnter(Collider col) {
        if (!turnedOff && col.name.Equals("Gate Triggerer")) {
            turnedOff = true;
            EventManager.FireFinished();
        }
    }

    void ResetGates() {
        turnedOff = false;
    }
}
