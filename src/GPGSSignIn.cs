/*
 * Runs the startup prompt for signing in to the online games service. On enable it wires the
 * yes/no buttons, starts in-app billing and queries the unlock item. On start it checks for
 * internet access: online players who have seen the tutorial go to the company panel, others see
 * the sign-in panel, and offline players skip it. Saying yes stores the choice, then
 * authenticates.
 */
using UnityEngine;
using System.Collections;

public class GPGSSignIn : MonoBehaviour {

	public GameObject CompanyPanel;
	public GameObject GPGSPanel;

	public GetButtonPress yes;
	public GetButtonPress no;


	void OnEnable() {
		yes.OnPressed += SignIn;
		no.OnPressed += HideThis;
		string key = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
		IAP.init (key);
		GoogleIAB.queryInventory (new string[]{"unlock_everything"});
	}

	void OnDisable() {
		yes.OnPressed -= SignIn;
		no.OnPressed -= HideThis;
	}

	void SignIn(GameObject sender) {
		Debug.Log ("Sign In GPGS");
		SaveManager.SetWantsGPGS (true);
		HideThis (null);
		PlayGameServices.authenticate ();

	}

	void HideThis(GameObject sender) {
		GPGSPanel.SetActive (false);
		CompanyPanel.SetActive (true);
	}

	void Start() {
		float version = -1f;
		float lowestVersion = 6;

		// Strips the iOS prefixes so the first character is the major version; "iOS 7.1" parses to
		// 7.
		string OS = SystemInfo.operatingSystem.Replace ("iPhone OS ", string.Empty);
		OS = OS.Replace ("iOS ", string.Empty);
		float.TryParse (OS.Substring (0, 1), out version);

		Debug.Log ("Version:" + OS.Substring (0, 1) + "   " + version);

		GameManager.HasGPGSVersion = true;

		PlayGameServices.setAchievementToastSettings (GPGToastPlacement.TOP, 50);


		StartCoroutine (CheckInternet ());
	}

	IEnumerator CheckInternet () {
		WWW www = new WWW ("http://www.google.com");
		yield return www;
		if (www.error == null) {
			Debug.Log ("HasInternet");
			GameManager.HasInternet = true;
			if (SaveManager.GetTutorialShown () == 1) {
				if (SaveManager.GetWantsGPGS () == 1) {
				}
				CompanyPanel.SetActive(true);
			} else {
				GPGSPanel.SetActive (true);
			}
		}
		else
		{
			Debug.Log ("No Internet");
			GameManager.HasInternet = false;
			HideThis(null);
		}
	}
}
