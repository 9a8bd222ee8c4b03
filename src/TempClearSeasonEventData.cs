/*
 * Each time this object is enabled, clears the saved per-driver season and event status.
 */
using UnityEngine;

public class TempClearSeasonEventData : MonoBehaviour
{
	void OnEnable()
    {
        SaveManager.ClearCurrentSeasonStatusPerDriver();
        SaveManager.ClearCurrentEventStatusPerDriver();
    }

    void Update ()
    {
	
	}
}
