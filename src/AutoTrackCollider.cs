/*
 * Gate trigger on a track piece: when the car's gate triggerer enters, it sets the car's
 * auto-drive throttle and adds one track piece.
 */
using UnityEngine;

public class AutoTrackCollider : MonoBehaviour
{
	private bool wasHit;
	private AutoTrack autoTrack;


	public float speed = 0.7f;
	// Use this for initialization
	void OnStart()
	{
	}

	void OnTriggerEnter(Collider col)
	{
		// wasHit blocks repeat triggers until the triggerer exits.
		if(!wasHit && col.name == "Gate Triggerer") {
			wasHit = true;

			col.transform.parent.parent.GetComponent<AutoDrive>().throttle = speed;
			transform.parent.parent.GetComponent<AutoTrack>().UpdateTrack();
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if(col.name == "Gate Triggerer") {
			wasHit = false;
		}
	}
}
