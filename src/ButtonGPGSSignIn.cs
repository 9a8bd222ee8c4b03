/*
 * Runs a game-services sign-in prompt: yes stores the preference, starts authentication and hides
 * the panel, while no only hides it.
 */
using UnityEngine;

public class ButtonGPGSSignIn : MonoBehaviour
{
	public GameObject GPGSPanel;

	public GetButtonPress yes;
	public GetButtonPress no;
	
	/// <summary>
	/// Handlers are added on enable and removed on disable, so showing the panel again never stacks
	/// them.
	/// </summary>
	void OnEnable()
	{
		yes.OnPressed += SignIn;
		no.OnPressed += HideThis;
	}
	
	void OnDisable()
	{
		yes.OnPressed -= SignIn;
		no.OnPressed -= HideThis;
	}
	
	void SignIn(GameObject sender)
	{
		Debug.Log ("Sign In GPGS");
		SaveManager.SetWantsGPGS (true);
		PlayGameServices.authenticate ();
		HideThis (null);
	}

	void HideThis(GameObject sender)
	{
		GPGSPanel.SetActive (false);
	}
	
	// Use this for initialization
	void Start ()
	{
		float major = -1;
		float minor = 6;
		
		string systemVersion = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
		float.TryParse(systemVersion.Substring(0, 1), out major);
		
		Debug.Log("Version:" + systemVersion);

		GameManager.HasGPGSVersion = true;
	}
}
