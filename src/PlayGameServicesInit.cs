/*
 * Initialises Play Game Services at start with debug logging and toasts at the top, then starts
 * sign-in when this object is pressed.
 */
using UnityEngine;

public class PlayGameServicesInit : MonoBehaviour {
	void Start()
	{
		PlayGameServices.enableDebugLog(true);
		PlayGameServices.init("YOUR_CLIENT_ID.apps.googleusercontent.com", true, true, true);
        PlayGameServices.setAchievementToastSettings(GPGToastPlacement.GPG_TOAST_TOP, 50);
		GPGManager.authenticationSucceededEvent += GameManager.AuthenticationPassed;
		GPGManager.authenticationFailedEvent += GameManager.AuthenticationFailed;
	}
	
	void OnPress()
	{
		PlayGameServices.authenticate();
	}
}
