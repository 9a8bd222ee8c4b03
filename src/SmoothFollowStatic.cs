/*
 * Shared follow height and distance modifier values, both 0 until set.
 */
using UnityEngine;

public static class SmoothFollowStatic {

	public static float targetHeight;
	public static float distanceModifier;
}
