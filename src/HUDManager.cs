/*
 * Global on/off HUD switches; each defaults to Off, the enum's 0.
 */
using UnityEngine;

public static class HUDManager {
	public static OptionsOnOff Speedometer;
	public static OptionsOnOff Time;
	public static OptionsOnOff Progress;
    public static OptionsOnOff Damage;
}
