/*
 * Connects the settings screen's sliders and labels to the option values held in GameManager and
 * saves them through SaveManager. On enable, the sliders load from GameManager, and the pro-mode
 * and helmet-camera rows are shown or hidden by unlock state. OnSliderChange only raises a flag;
 * the next Update refreshes the labels and saves. SetOptions writes the slider values back to
 * GameManager and then to the save, and it runs again on disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GeneralSettings : MonoBehaviour
{


    public UILabel musicLabel;
    public UILabel sfxLabel;
    public UILabel gfxLabel;
    public UILabel proLabel;
    public UILabel helmetLabel;

    public UISlider musicSlider;
    public UISlider sfxSlider;
    public UISlider gfxSlider;
    public UISlider proSlider;
    public UISlider helmetSlider;

	
	public GameObject proMode;
	public GameObject helmetCam;

    /// <summary>
    /// Set by OnSliderChange and cleared in Update, so several slider moves within one frame lead
    /// to one label refresh and one save.
    /// </summary>
    private bool sliderChanged;
	private List<UISlider> sliders = new List<UISlider>();

	
	void OnEnable()
	{
		musicSlider.sliderValue = GameManager.Music;
		sfxSlider.sliderValue = GameManager.SFX;
		// On/off options sit on a 0 to 1 slider as exactly 0 or 1.
		gfxSlider.sliderValue = GameManager.GFXMode == OptionsOnOff.On ? 1 : 0;
		proSlider.sliderValue = GameManager.ProMode == OptionsOnOff.On ? 1 : 0;
		helmetSlider.sliderValue = GameManager.HelmetMode == OptionsOnOff.On ? 1 : 0;


		
		// Percentages truncate, so a slider value of 0.756 shows as 75%.
		musicLabel.text = (int)( musicSlider.sliderValue * 100 ) + "%";
		sfxLabel.text = (int)( sfxSlider.sliderValue * 100 ) + "%";
		// Only a value of exactly 1 counts as on; a slider left at, say, 0.99 reads LO here and is
		// saved as Off.
		gfxLabel.text = ( gfxSlider.sliderValue == 1 ) ? "HI" : "LO";
		proLabel.text = ( proSlider.sliderValue == 1 ) ? "ON" : "OFF";
		helmetLabel.text = ( helmetSlider.sliderValue == 1 ) ? "ON" : "OFF";

		Debug.Log("FPV:" + SaveManager.GetFPVUnlocked());
		Debug.Log("Pro:" + SaveManager.GetSeason3Completed());
		// Pro mode is shown only after season 3 is completed; in both branches the helmet camera
		// row depends only on the FPV unlock.
		if(SaveManager.GetSeason3Completed())
		{
			NGUITools.SetActive(proMode, true);
			NGUITools.SetActive(helmetCam, SaveManager.GetFPVUnlocked());
		}
		else
		{
			NGUITools.SetActive(proMode, false);
			NGUITools.SetActive(helmetCam, SaveManager.GetFPVUnlocked());
		}


    }

    void OnDisable()
    {
        // Leaving the screen saves whatever the sliders hold, even if Update never saw a change.
        SetOptions();
    }

	void Update()
	{
        if (sliderChanged)
        {
			musicLabel.text = (int)( musicSlider.sliderValue * 100 ) + "%";
			sfxLabel.text = (int)( sfxSlider.sliderValue * 100 ) + "%";
			gfxLabel.text = ( gfxSlider.sliderValue == 1 ) ? "HI" : "LO";
			proLabel.text = ( proSlider.sliderValue == 1 ) ? "ON" : "OFF";
			helmetLabel.text = ( helmetSlider.sliderValue == 1 ) ? "ON" : "OFF";
			
			sliderChanged = false;
			SetOptions();			
        }
	}

    void SetOptions()
    {
        GameManager.Music = musicSlider.sliderValue;
        GameManager.SFX = sfxSlider.sliderValue;
		// Uses the same exact-1 rule as the labels, so the label and the stored option agree.
		GameManager.GFXMode = (gfxSlider.sliderValue == 1) ? OptionsOnOff.On : OptionsOnOff.Off;
		GameManager.ProMode = (proSlider.sliderValue == 1) ? OptionsOnOff.On : OptionsOnOff.Off;
		GameManager.HelmetMode = (helmetSlider.sliderValue == 1) ? OptionsOnOff.On : OptionsOnOff.Off;

        // Control layout and handedness pass through from ControlsManager unchanged, because this
        // call stores all options together.
        SaveManager.SetOptions(GameManager.Music, GameManager.SFX, ControlsManager.ControlLayout, ControlsManager.Handedness, GameManager.GFXMode, GameManager.ProMode, GameManager.HelmetMode);
    }

	IEnumerator DelaySettingsStart()
	{
		// Waits one frame before reading GameManager, then repeats OnEnable's slider, label and
		// visibility setup.
		yield return 0;
		musicSlider.sliderValue = GameManager.Music;
		sfxSlider.sliderValue = GameManager.SFX;
		gfxSlider.sliderValue = GameManager.GFXMode == OptionsOnOff.On ? 1 : 0;
		proSlider.sliderValue = GameManager.ProMode == OptionsOnOff.On ? 1 : 0;
		helmetSlider.sliderValue = GameManager.HelmetMode == OptionsOnOff.On ? 1 : 0;
		
		
		
		musicLabel.text = (int)( musicSlider.sliderValue * 100 ) + "%";
		sfxLabel.text = (int)( sfxSlider.sliderValue * 100 ) + "%";
		gfxLabel.text = ( gfxSlider.sliderValue == 1 ) ? "HI" : "LO";
		proLabel.text = ( proSlider.sliderValue == 1 ) ? "ON" : "OFF";
		helmetLabel.text = ( helmetSlider.sliderValue == 1 ) ? "ON" : "OFF";




		
		Debug.Log("FPV:" + SaveManager.GetFPVUnlocked());
		Debug.Log("FPV:" + SaveManager.GetFPVUnlocked());
		if(SaveManager.GetFPVUnlocked())
		{
			NGUITools.SetActive(helmetCam, true);
		}
		else
		{
			NGUITools.SetActive(helmetCam, false);
		}
		
		if(SaveManager.GetSeason3Completed())
		{
			NGUITools.SetActive(proMode, true);
		}
		else
		{
			NGUITools.SetActive(proMode, false);
		}
	}

    public void OnSliderChange()
    {
        // Only marks the change; the next Update does the work.
        sliderChanged = true;
    }
}
