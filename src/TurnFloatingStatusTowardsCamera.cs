using UnityEngine;



public class TurnFloatingStatusTowardsCamera : MonoBehaviour

{

    public TurnFloatingStatusTowardsCamera()
        {
        }

    void Start()
    {
    
    }
    
    void Update()
    {
    
    }

}
