/*
 * Holds an inspector list of level objects and has no behavior of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadAllLevelsTest : MonoBehaviour {

	public List<GameObject> levels;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
