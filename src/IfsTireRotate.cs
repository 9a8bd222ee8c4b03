/*
 * Carries an isRight side flag that Update branches on.
 */
using UnityEngine;

public class IfsTireRotate : MonoBehaviour
{
	public bool isRight = true;
	void Start ()
	{
	}
	
	void Update ()
	{
		if(isRight)
		{
			
		}
		else
		{
			
		}
	}
}
