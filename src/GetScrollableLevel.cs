/*
 * Each frame, sets the selected level by parsing the centered child's name, ignoring case, as a
 * Levels value.
 */
using UnityEngine;

public class GetScrollableLevel : MonoBehaviour
{
	UICenterOnChild UICenterScript;
	void Start()
	{
		UICenterScript = gameObject.GetComponent<UICenterOnChild>();
	}

	void Update()
	{
		GameManager.SelectedLevel = (Levels)System.Enum.Parse(typeof(Levels), UICenterScript.centeredObject.name, true);
	}
	
	
}
