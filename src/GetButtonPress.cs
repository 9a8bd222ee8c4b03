/*
 * Raises OnPressed with its own GameObject when it receives OnClick.
 */
using UnityEngine;

public class GetButtonPress : MonoBehaviour
{

	public delegate void Pressed(GameObject sender);
	public event Pressed OnPressed;
	
	void OnClick()
	{
		if (gameObject)
		{
			OnPressed(gameObject);
		}
	}
	
}
