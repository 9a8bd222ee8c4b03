/*
 * Formats seconds as m:ss.mmm, with two minute digits when minutes exceed 9; for example 75.5
 * gives "1:15.500". Whole hours are dropped because TimeSpan.Minutes is only 0–59, so 3700 seconds
 * gives "1:40.000".
 */
using System;
using UnityEngine;

public static class Utilities
{	
	public static string CalcTimeString(float time) 
	{
		var fromSeconds = TimeSpan.FromSeconds(time);
		string stringReturn;
		
		if(fromSeconds.Minutes > 9)
		{
		    stringReturn = string.Format("{0:D2}:{1:D2}.{2:D3}", fromSeconds.Minutes, fromSeconds.Seconds, fromSeconds.Milliseconds);
		}
		else
		{
		    stringReturn = string.Format("{0:D1}:{1:D2}.{2:D3}", fromSeconds.Minutes, fromSeconds.Seconds, fromSeconds.Milliseconds);	
		}
		
		return stringReturn;
	}
}
