/*
 * Ends the current race when this object's button is pressed by firing the finished event; it
 * listens to GetButtonPress only while enabled.
 */
using UnityEngine;

public class SkipCareerLevel : MonoBehaviour 
{
	void OnEnable()
	{
		gameObject.GetComponent<GetButtonPress>().OnPressed += Skip;
	}
	
	void OnDisable()
	{
		gameObject.GetComponent<GetButtonPress>().OnPressed -= Skip;
	}
	
	public void Skip(GameObject sender)
	{
		EventManager.FireFinished();
	}
}
