/*
 * Sets this label's loading tip one frame after the object is enabled. Certain tracks get a fixed
 * message to be patient; all others get a random tip from DynamicContentManager.tipsItems.
 */
using UnityEngine;
using System.Collections;

public class Tips : MonoBehaviour 
{
	private System.Random random;
	void Start()
	{
		// The seed is the time since the level loaded in milliseconds; for example 2.7 seconds
		// gives 2700.
		random = new System.Random((int)(Time.timeSinceLevelLoad*1000));
	}
	
	void OnEnable()
	{
		StartCoroutine(Delay());
	}
	
	IEnumerator Delay()
	{
		// Waiting one frame lets Start create the random generator, because OnEnable runs before
		// Start.
		yield return null;
		UILabel tips = gameObject.GetComponent<UILabel>();
		
		// The long-load message is used for KOH tracks above 3, and for track 6 of any level.
		if((GameManager.SelectedLevel == Levels.KOH && GameManager.SelectedTrack > 3) || GameManager.SelectedTrack == 6)
        {
            tips.text = "PLEASE BE PATIENT WHILE THIS TRACK LOADS. BE PREPARED FOR A LONG RACE!";
        }
        else
        {
            tips.text = DynamicContentManager.tipsItems[random.Next(0, DynamicContentManager.tipsItems.Count)];   
        }
	}
}
