/*
 * Turns a touch slider into throttle input during gameplay: while it is held, every frame fires
 * the slider value as throttle, negated for a brake slider.
 */
using UnityEngine;

public class SliderJoystick : MonoBehaviour {
	
	public ControlType typeOfControl;
	public bool isGameplay;
	
	private UISlider slider;
	
	private bool isBeingTouched;

	void Start () {
		slider = gameObject.GetComponent<UISlider>();
	}
	
	void Update () {
		if(isGameplay) {
			if(typeOfControl == ControlType.Brake && isBeingTouched) {
				EventManager.FireThrottle(-slider.sliderValue);
				
			}else if(typeOfControl == ControlType.Throttle && isBeingTouched) {
				EventManager.FireThrottle(slider.sliderValue);
			}
		}
	}
	
	/// <summary>
	/// Releasing snaps the slider back to 0, and Update stops firing once isBeingTouched is false.
	/// </summary>
	void OnPress(bool isDown) {
		if(!isDown) {
			slider.sliderValue = 0;
		}
		isBeingTouched = isDown;
	}
	
	public enum ControlType {
		Throttle,
		Brake
	}
}
