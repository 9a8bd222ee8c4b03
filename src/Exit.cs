/*
 * Quits the application on any frame the Escape key is held; on Android, Unity reports the back
 * button as Escape.
 */
using UnityEngine;

public class Exit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.Escape)) {
            Application.Quit();
        }
	}
}
