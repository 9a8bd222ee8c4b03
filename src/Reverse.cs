/*
 * Fires the reverse event every frame while the button is held down.
 */
using UnityEngine;

public class Reverse : MonoBehaviour {

    private bool shouldReverse = false;

    void OnPress(bool isDown)
    {
        shouldReverse = isDown;
    }

    void Update()
    {
        if (shouldReverse)
            EventManager.FireReverse();
    }

}
