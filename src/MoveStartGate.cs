/*
 * On start, moves this object up to its grandparent.
 */
using UnityEngine;

public class MoveStartGate : MonoBehaviour
{
    void Start()
    {
        transform.parent = transform.parent.parent;
    }
}
