/*
 * Defines a component whose Start and Update do nothing.
 */
using UnityEngine;



public class TurnFloatingStatusTowardsCamera : MonoBehaviour

{

    void Start()
    {
    
    }
    
    void Update()
    {
    
    }

}
