/*
 * Marks a gate as cleared when a child of an object named "chassis" first enters its trigger. It
 * then sends out the gate number and its position as the new spawn point, and the next-track event
 * re-arms it.
 */
using UnityEngine;

public class Gate_Trigger : MonoBehaviour
{
    public int gateNumber = 1;
    bool isEnabled = true;

    void OnEnable()
    {
        EventManager.OnNextTrack += ResetGates;
    }

    void OnDisable()
    {
        EventManager.OnNextTrack -= ResetGates;
    }

    void Start()
    {
        isEnabled = true;
    }

    void OnTriggerEnter(Collider col)
    {
        if (isEnabled && col.transform.parent && col.transform.parent.name == "chassis")
        {
            isEnabled = false;
            EventManager.FireClearedGate(gateNumber);
            EventManager.FireSetSpawn(transform.position);
        }
    }

    void ResetGates()
    {
        isEnabled = true;
    }
}
