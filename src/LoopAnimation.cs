/*
 * Sets the clip named "idle" on this object's animation to loop.
 */
using UnityEngine;

public class LoopAnimation : MonoBehaviour
{
    void Start()
    {
        animation["idle"].wrapMode = WrapMode.Loop;
    }

    void Update()
    {

    }
}
