/*
 * Holds the latest score total as a static value written by Points.
 */
using UnityEngine;

public static class PointsStatic {
	
	public static int points = 0;
	
}
