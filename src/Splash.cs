/*
 * Waits three seconds after start and then loads the scene at build index 1.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour {

	int applicationId = 0;
	string applicationKey = "YOUR_APPLICATION_KEY";
	
	void Start () {
		StartCoroutine(LoadMenu());
	}
	
	IEnumerator LoadMenu() {
		yield return new WaitForSeconds(3);
		Application.LoadLevel(1);
	}
}
