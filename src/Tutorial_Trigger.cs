/*
 * When a collider named "Gate Triggerer" enters, this fires the tutorial event with its
 * triggerNumber. It then deactivates itself, so it fires once per activation.
 */
using UnityEngine;


public class Tutorial_Trigger : MonoBehaviour {

		public int triggerNumber;

		void OnTriggerEnter(Collider col) {
				if(col.name.Equals("Gate Triggerer")) { 
						EventManager.FireTutorial(triggerNumber);
						gameObject.SetActive(false);
				}
		}
}
