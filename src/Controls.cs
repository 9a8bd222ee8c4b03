/*
 * Shows the touch-control prefab chosen by handedness and layout, parented under this object. In
 * menus the two buttons cycle each setting and respawn the controls, and the options are saved on
 * disable; in gameplay the buttons are not hooked up. After each spawn the Throttle and Brake
 * sliders are looked up by name and told which mode they are in.
 */
using UnityEngine;
using System;

public class Controls : MonoBehaviour
{
	public GetButtonPress layout;
	public GetButtonPress hand;
	public GameObject bottomLeft;
	public GameObject bottomRight;
	public GameObject sideBySideLeft;
	public GameObject sideBySideRight;
	public GameObject splitLeft;
	public GameObject splitRight;
	public GameObject stackedLeft;
	public GameObject stackedRight;
	
	public GameObject devsChoiceLeft;
	public GameObject devsChoiceRight;
	
	public bool isGameplay;
	
	private int handednessIndex;
	private int layoutIndex;
	private GameObject currentControls;
	
	public UISlider Throttle;
	public UISlider Brake;
	
	void OnEnable()
	{
		// Indexes mirror the stored enums so cycling starts from the current setting.
		handednessIndex	= (int)ControlsManager.Handedness;
		layoutIndex		= (int)ControlsManager.ControlLayout;

		
		if (isGameplay == false) {
			hand.OnPressed			+= ChangeHandedness;
			layout.OnPressed		+= ChangeLayout;
		}
		
		SpawnControls ();
	}

	void OnDisable()
	{
		if (isGameplay == false) {
			hand.OnPressed			-= ChangeHandedness;
			layout.OnPressed		-= ChangeLayout;
			SaveManager.SetOptions(GameManager.Music, GameManager.SFX, ControlsManager.ControlLayout, ControlsManager.Handedness, GameManager.GFXMode, GameManager.ProMode, GameManager.HelmetMode);
		}

		if (Throttle != null) {
			Destroy (Throttle.gameObject);
			Destroy (Brake.gameObject);
		}
		Destroy (currentControls);
	}

	// Use this for initialization
	void Start ()
	{
	}

	void ChangeHandedness(GameObject sender)
	{
		// Assumes enum values run from 0 without gaps; stepping past the last name wraps to 0, so
		// with two names index 1 becomes 2, then 0.
		handednessIndex++;
		
		if (handednessIndex > Enum.GetNames (typeof (Handedness)).Length - 1) {
			handednessIndex = 0;
		}
		
		ControlsManager.Handedness = (Handedness)handednessIndex;
		
		// The old prefab instance is destroyed at once, before a new one is spawned for the new
		// setting, so that the lookup by name finds only the new sliders.
		DestroyImmediate (currentControls);
		SpawnControls ();
	}

	void ChangeLayout(GameObject sender)
	{
		layoutIndex++;

		if (layoutIndex > Enum.GetNames (typeof (ControlLayout)).Length - 1) {
			layoutIndex = 0;
		}

		ControlsManager.ControlLayout = (ControlLayout)layoutIndex;

		DestroyImmediate (currentControls);
		SpawnControls ();
	}

	/// <summary>
	/// Returns null when no handedness and layout pair matches.
	/// </summary>
	private GameObject SelectControls()
	{
		GameObject selectedControls	= null;

		if (ControlsManager.Handedness == Handedness.Right) {
			switch (ControlsManager.ControlLayout) {
			case ControlLayout.Bottom:
				selectedControls = bottomRight;
				break;
			case ControlLayout.Side_By_Side:
				selectedControls = sideBySideRight;
				break;
			case ControlLayout.Split:
				selectedControls = splitRight;
				break;
			case ControlLayout.Stacked:
				selectedControls = stackedRight;
				break;
			case ControlLayout.DevsChoice:
				selectedControls = devsChoiceRight;
				break;
			default:
				break;
			}
		} else if (ControlsManager.Handedness == Handedness.Left) {
			switch (ControlsManager.ControlLayout) {
			case ControlLayout.Bottom:
				selectedControls = bottomLeft;
				break;
			case ControlLayout.Side_By_Side:
				selectedControls = sideBySideLeft;
				break;
			case ControlLayout.Split:
				selectedControls = splitLeft;
				break;
			case ControlLayout.Stacked:
				selectedControls = stackedLeft;
				break;
			case ControlLayout.DevsChoice:
				selectedControls = devsChoiceLeft;
				break;
			default:
				break;
			}
		}
		return selectedControls;
	}

	private void SpawnControls()
	{
		// Placed at the world origin with unit scale after parenting.
		currentControls = Instantiate (SelectControls ()) as GameObject;
		currentControls.transform.parent 		= transform;
		currentControls.transform.position		= Vector3.zero;
		currentControls.transform.localScale	= Vector3.one;
			
		// Found by name anywhere in the scene, so the spawned prefab must contain objects named
		// Throttle and Brake.
		Throttle				= GameObject.Find ("Throttle").GetComponent<UISlider>();
		Brake					= GameObject.Find ("Brake").GetComponent<UISlider>();
			
		Brake.GetComponent<SliderJoystick>().isGameplay		= isGameplay;
		Throttle.GetComponent<SliderJoystick>().isGameplay	= isGameplay;
	}
}
