/*
 * Holds the label references for one row of a results table.
 */
using UnityEngine;

public class RaceResultEntry : MonoBehaviour {

	public UILabel name;
	public UILabel place;
	public UILabel time;
	public UILabel dnf;
	public UILabel points;
}
