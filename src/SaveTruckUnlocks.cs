/*
 * Start and Update are empty, so this component does no work.
 */
using UnityEngine;

public class SaveTruckUnlocks : MonoBehaviour
{

	void Start()
	{

	}

	void Update()
	{

	}
}
