/*
 * Holds inspector-set flat-tire and damage sound sources, a list of Dust_Tire wheels and a
 * flatTireAt count.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageMonitor : MonoBehaviour
{
	public AudioSource flatTireSound;

	public AudioSource damageSound;

	public List<Dust_Tire> tires;

	public int flatTireAt = 10;

	private void Update()
	{
		for (int i = 0; i < this.tires.Count; i++)
		{
		}
	}
}
