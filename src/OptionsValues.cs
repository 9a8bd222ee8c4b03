/*
 * Audio levels and option settings, with the defaults that SaveManager writes on first load.
 */
using UnityEngine;

public class OptionsValues
{
    public float musicVolume = 0.5f;
    public float sfxVolume = 1.0f;
	public ControlLayout controlLayout;
	public Handedness handedness;
	public OptionsOnOff gfxMode = OptionsOnOff.On;
	public OptionsOnOff proMode;
	public OptionsOnOff helmetMode;
}
