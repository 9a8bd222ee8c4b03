/*
 * Empty MonoBehaviour; attaching it to an object adds no behaviour.
 */
using UnityEngine;
using Rewired;

public class GameplayGUI2 : MonoBehaviour
{
	
}
