/*
 * Draws a line through the given points once at start, each vertex placed at its point moved one
 * unit toward negative z.
 */
using UnityEngine;
using System.Collections.Generic;

public class CareerRaceConnector : MonoBehaviour
{
	public List<Transform> points;
	public Transform begin;
	public Transform end;
	private LineRenderer line;

	// Use this for initialization
	void Start ()
	{
		line	= gameObject.GetComponent<LineRenderer> ();

		int i	= 0;
		foreach (Transform trans in points) {
			line.SetPosition(i, new Vector3(trans.position.x, trans.position.y, trans.position.z - 1.0f));
			i++;
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
