/*
 * Hides its object as soon as play starts and toggles the NotEditable hide flag on it.
 */
using UnityEngine;

public class DisableOnPlay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.SetActive(false);
		gameObject.hideFlags ^= HideFlags.NotEditable;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
