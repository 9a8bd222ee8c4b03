/*
 * When this trigger touches a collider tagged rock or dirt while upside down, it sets wasColliding
 * and starts a three-second coroutine that clears the flag, so any further touches inside that
 * window are ignored.
 */
using UnityEngine;
using System.Collections;

public class Rollover : MonoBehaviour {
	bool wasColliding;
	string[] tags = {"rock", "dirt"};

	void OnEnable(){
		EventManager.OnTurnAround+= Reset;
		EventManager.OnReset+= Reset;
	}

	void OnDisable(){
		EventManager.OnTurnAround-= Reset;
		EventManager.OnReset-= Reset;
	}

	void Start () {
		wasColliding = false;
	}

	void OnTriggerEnter (Collider col) {
		if(Vector3Extensions.IsRightSideUp(transform) == false) {
			foreach(string t in tags) {
				if(wasColliding == false && col.tag == t) {
					wasColliding = true;
					StopCoroutine("DoTriggerStuff");
					StartCoroutine(DoTriggerStuff());
					break;
				}
			}
		}
	}

	void OnTriggerExit (Collider col) {
	}

	IEnumerator DoTriggerStuff () {
		yield return new WaitForSeconds(3f);
		wasColliding = false;
	}

	void Reset(){
	}

	void Reset(bool buttonWasPressed){
	}
}
