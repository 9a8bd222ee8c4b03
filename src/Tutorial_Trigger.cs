using UnityEngine;


public class Tutorial_Trigger : MonoBehaviour {

		public int triggerNumber;
		
		public Tutorial_Trigger()
		{
		}

		void OnTriggerEnter(Collider col) {
				if(col.name.Equals("Gate Triggerer")) { 
						EventManager.FireTutorial(triggerNumber);
						gameObject.SetActive(false);
				}
		}
}
