/*
 * Fires the scene-loaded event once, when this object starts.
 */
using UnityEngine;

public class StreamLevelSingle : MonoBehaviour
{

	void Start()
	{
		EventManager.FireSceneLoaded();
	}
}
