/*
 * Listens for the scene-loaded event while enabled and deactivates its game object one second
 * after each one, which also unsubscribes it.
 */
using UnityEngine;
using System.Collections;

public class AssetGPULoader : MonoBehaviour {
	public Camera activeCamera;

	RenderTexture _rt;

	void OnEnable() {
		EventManager.OnSceneLoaded += Delay;
	}

	void OnDisable() {
		EventManager.OnSceneLoaded -= Delay;
	}

	void Delay() {
		StartCoroutine(TurnOff());
	}

	IEnumerator TurnOff() {
		yield return new WaitForSeconds(1);
		gameObject.SetActive(false);
	}
}
