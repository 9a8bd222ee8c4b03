/*
 * Deactivates its own game object whenever it is enabled on Android.
 */
using UnityEngine;

public class TurnOffRestoreForAndroid : MonoBehaviour {

	void OnEnable () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			gameObject.SetActive(false);
		}
	}
}
