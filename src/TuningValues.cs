/*
 * Front and rear suspension stiffness and damping, with default values.
 */
using UnityEngine;

public class TuningValues
{
    public float frontStiffness = 500.0f;
    public float frontDampening = 15.0f;
    public float rearStiffness = 500.0f;
    public float rearDampening = 15.0f;
}
