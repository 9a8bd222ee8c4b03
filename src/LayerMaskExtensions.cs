/*
 * Builds layer masks from layer numbers: Create(0) covers the Default layer only.
 */
using UnityEngine;

public static class LayerMaskExtensions
{
	public static LayerMask Create(params int[] layerNumbers)
	{
		LayerMask mask = new LayerMask();
		foreach (int layer in layerNumbers)
		{
			mask.value |= 1 << layer;
		}
		return mask;
	}
}
