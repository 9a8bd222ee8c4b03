/*
 * Plain holder for the last played level, race, vehicle and skin.
 */
using UnityEngine;

public class LastLevelAndTruckPlayedValues
{
	public Levels level = Levels.Baja;
	public int race = 1;
	public Vehicles vehicle;
	public int skinIndex = 1;
}
