/*
 * Logs every queued message each frame; the list is never cleared here.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugMain : MonoBehaviour
{
	public static List<string> Messages = new List<string>();

	void Update ()
	{
		foreach (string message in Messages) {
			Debug.Log (message);
		}
	}
}
