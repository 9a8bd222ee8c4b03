/*
 * Turns fast collisions that strike mostly along the contact normal into a damage event and a
 * crash sound scaled by impact speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class Damage : MonoBehaviour
{
	public AudioSource damageSound;

	private List<string> ignoreNames;

	private void OnCollisionEnter(Collision col)
	{
		if (col.relativeVelocity.magnitude > 17f && Vector3.Dot(col.relativeVelocity.normalized, col.contacts[0].normal) > 0.35f)
		{
			// The cast applies before the division, so an impact of 25.8 reports 12 damage; the
			// volume below reaches its cap at an impact speed of 30.
			EventManager.FireDamage((int)col.relativeVelocity.magnitude / 2);
			damageSound.volume = GameManager.SFX * Mathf.Clamp(col.relativeVelocity.magnitude / 30f, 0f, 1f) * 0.75f;
			damageSound.Play();
		}
	}
}
