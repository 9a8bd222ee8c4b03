/*
 * Works like Reset but repairs through GameStateTutorial: a press fires the repair or reset
 * action, then further presses are ignored until Update has counted more than one second.
 */
using UnityEngine;

public class ResetTutorial : MonoBehaviour
{

    public bool isRepair;
    public GameStateTutorial gameState;
    private bool wasPressed = false;
    private float time;
    private float delay = 1f;

    void OnPress(bool isDown)
    {
        if (isDown && !wasPressed)
        {
            wasPressed = true;
            time = 0;
            if (isRepair)
            {
                EventManager.FireDamage(100);
                gameState.RepairVehicle();
                gameObject.GetComponent<SwapSpriteOnClick>().StopFlash();
            }
            else
            {
                EventManager.FireResetPressed();
            }
        }
    }

    void Update()
    {
        if (wasPressed)
        {
            time += Time.deltaTime;
        }

        // Once re-armed, time stays above delay until the next press sets it back to 0.
        if (time > delay)
        {
            wasPressed = false;
        }
    }
}
