/*
 * Maps second-count timestamps to day numbers and hours of day, shifting each forward eight hours
 * (28800 seconds) before dividing.
 */
using UnityEngine;

public class Time32Conv
{
    public static bool IsSameDay(int nTime1, int nTime2)
    {
		int Day1 = GetDay(nTime1);
		int Day2 = GetDay(nTime2);

		return Day1 == Day2;
    }

	public static int GetDay( int nTime )
	{
		int nTime1 = nTime + 28800;
		return nTime1 / (24*60*60);
	}

	public static int GetHourInDay( int nTime )
	{
		int nTraceTime = (nTime / 3600) + 8;
		return nTraceTime % 24;
	}
}
