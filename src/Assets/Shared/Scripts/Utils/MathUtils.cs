using UnityEngine;

public static class MathUtils
{
	public static float RoundToNearest(float value, float interval)
	{
		return Mathf.RoundToInt(value / interval) * interval;
	}

	// Wraps value into the inclusive range [min, max].
	public static int Wrap(int value, int min, int max)
	{
		int range = max - min + 1;
		return ((value - min) % range + range) % range + min;
	}

	// Maps a linear 0..1 volume onto an exponential (decibel-like, 40 dB) curve that sounds evenly spaced; 0 stays 0 and 1 stays 1.
	public static float GetLogarithmicVolume(float linearVolume)
	{
		return (Mathf.Pow(10f, 2f * Mathf.Max(0f, linearVolume)) - 1f) / 99f;
	}
}
