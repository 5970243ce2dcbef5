/*
 * Formats a number of seconds as clock text for display.
 */
using UnityEngine;

public static class StringUtils
{
	// "m:ss", or "h:mm:ss" from one hour on.
	public static string GetTimeString(float seconds)
	{
		int totalSeconds = Mathf.Max(0, Mathf.FloorToInt(seconds));
		int hours = totalSeconds / 3600;
		int minutes = totalSeconds / 60 % 60;
		int secs = totalSeconds % 60;
		// Negative input clamps to 0:00. Example: 3725 gives 1:02:05; 125 gives 2:05, with the
		// minutes unbounded below one hour.
		return hours > 0 ? string.Format("{0}:{1:00}:{2:00}", hours, minutes, secs) : string.Format("{0}:{1:00}", totalSeconds / 60, secs);
	}
}
