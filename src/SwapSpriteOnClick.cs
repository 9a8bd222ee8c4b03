/*
 * Toggles a sprite between its on and off names, either on press or by flashing. A press toggles
 * once and resets the sprite to off half a second later. When this is not a recover button, Flash
 * sets an interval at which Update toggles the sprite, and StopFlash ends it. A recover button
 * instead blinks every 0.33 seconds while the current vehicle is not facing forward or not right
 * side up, and resets to off 0.5 seconds after it recovers.
 */
using UnityEngine;
using System.Collections;

public class SwapSpriteOnClick : MonoBehaviour {
	
	public UISprite sprite;
	public string spriteName;
	
	public bool isOn;
	
	public bool isRecoverButton;
	
	public string spriteName_On;
	public string spriteName_Off;
	
	/// <summary>
	/// Seconds between toggles while flashing; 0 means not flashing.
	/// </summary>
	float flashInterval;
	/// <summary>
	/// Seconds since the last toggle, shared by the flashing path and the recover-blink path.
	/// </summary>
	float time;
	bool wasBackwards;
	public float delayTime = 0.25f;
	
	void OnPress() {
		Change ();
		
		StartCoroutine(ChangeBackAfterPress());
	}
	
	void OnDisable() {
		sprite.spriteName = this.spriteName_Off;
		this.isOn = false;
	}
	
	void Change() {
		if(this.isOn) {
			this.sprite.spriteName = this.spriteName_Off;
		}else {
			this.sprite.spriteName = this.spriteName_On;
		}
		this.isOn = !this.isOn;
	}
	
	void Update() {
		if(isRecoverButton && VehicleManager.CurrentVehicle) {
			
			if(VehicleManager.CurrentVehicle) {
				if(!VehicleManager.CurrentVehicle.gameObject.IsFacingForward() || !VehicleManager.CurrentVehicle.transform.IsRightSideUp()) {
					wasBackwards = true;
					time += Time.deltaTime;
					
					if(time > 0.33f) {
						this.time = 0f;
						this.Change();
					}
				}else {
					if(wasBackwards) {
						StartCoroutine(ChangeBackAfterPress());
						wasBackwards = false;
					}
				}
			}
			
		}else {
			if(flashInterval > 0f) {
				this.time += Time.deltaTime;
				
				if(time > flashInterval) {
					this.time = 0f;
					this.Change();
				}
			}
		}
	}
	
	public void Flash(float delay) {
		flashInterval = delay;
	}
	
	public void StopFlash() {
		flashInterval = 0f;
		this.sprite.spriteName = this.spriteName_Off;
		this.isOn = false;
	}
	
	IEnumerator Delay() {
		yield return new WaitForSeconds(delayTime);
		Change();
	}
	
	IEnumerator ChangeBackAfterPress() {
		yield return new WaitForSeconds(0.5f);
		StopFlash();
	}
}
