using UnityEngine;

public class TurnOffRestoreForAndroid : MonoBehaviour {

	public TurnOffRestoreForAndroid()
	{
	}
	
	void OnEnable () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			gameObject.SetActive(false);
		}
	}
}
