/*
 * While the player is inside this trigger, each touch that ends casts a ray from the main camera,
 * up to 100 units, against the chosen layers. A hit on a collider named Old, Home or Future opens
 * the matching web page. Entering and leaving the trigger switch the check on and off.
 */
using UnityEngine;

public class EasterEgg : MonoBehaviour {

	public bool shouldCheck;
	public LayerMask mask;
	
	void Update() {
		if (shouldCheck) {
			for(int i = 0; i < Input.touchCount; i++) {
		    	if(Input.GetTouch(i).phase == TouchPhase.Ended) {
		      		Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);
		      		RaycastHit hit;
				    if (Physics.Raycast(ray, out hit, 100f, mask)) {
						Debug.Log(hit.collider.name);
						switch (hit.collider.name) {
				    		case "Old":
								Debug.Log("Old");
								Application.OpenURL("http://www.studio.example/old");	
							break;
							case "Home":
								Debug.Log("Home");
								Application.OpenURL("http://www.studio.example");	
							break;
							case "Future":
								Debug.Log("Future");
								Application.OpenURL("http://www.studio.example/future");	
							break;
				    	}
					}
				}
		    }
		}	
	}

	void OnTriggerEnter() {
		shouldCheck = true;
	}
	
	void OnTriggerExit() {	
		shouldCheck = false;
	}
}
