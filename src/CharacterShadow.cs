/*
 * Draws a character into the shadow camera with the shadow material: CharacterShadowHelper, on the
 * shadow camera below this object, calls OnPreCull before that camera renders, which gives each of
 * the character's renderers the shadow material, and OnPostRender after it, which puts their own
 * materials back.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterShadow : MonoBehaviour
{
	public GameObject character;
	public Material shadowMaterial;

	private List<Renderer> swapped = new List<Renderer>();
	private List<Material> originals = new List<Material>();

	public void OnPreCull()
	{
		foreach (Renderer r in character.GetComponentsInChildren<Renderer>())
		{
			swapped.Add(r);
			originals.Add(r.sharedMaterial);
			r.sharedMaterial = shadowMaterial;
		}
	}

	public void OnPostRender()
	{
		for (int i = 0; i < swapped.Count; i++)
		{
			if (swapped[i])
			{
				swapped[i].sharedMaterial = originals[i];
			}
		}
		swapped.Clear();
		originals.Clear();
	}
}
