/*
 * One second after Start, this sets the object's scale to the absolute value (1.001, 1, 1);
 * pressing F sets another near-unit scale, replacing any earlier scale.
 */
using UnityEngine;
using System.Collections;

public class ScaleParentToFixBatching : MonoBehaviour 
{
	Vector3 startingScale;
	
	void Start()
	{
		StartCoroutine(Delay());
	}
	
	 void Update()
	 {
         if (Input.GetKeyDown(KeyCode.F))
         {
             transform.localScale = new Vector3(1.001f, 1.000001f, 1f);
         }     
     }
	
	IEnumerator Delay()
	{
		yield return new WaitForSeconds(1f);
		startingScale = transform.localScale;
		transform.localScale = new Vector3(1.001f, 1f, 1f);
	} 
}
