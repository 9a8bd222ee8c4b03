/*
 * Marks a piece's ends; AutoTrack attaches the next piece at End.
 */
using UnityEngine;

public class AutoTrackPiece : MonoBehaviour
{
	public Transform Begin;
	public Transform End;
	public Collider next;


	// Use this for initialization
	void Start()
	{
	}
}
