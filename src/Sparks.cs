/*
 * Component with no fields or behaviour; it only puts the Sparks type on an object.
 */
using UnityEngine;

public class Sparks : MonoBehaviour
{
}
