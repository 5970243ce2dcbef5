/*
 * Counts the values an enum type declares, by reflection on each call.
 */
using System;

public static class EnumUtils
{
	public static int GetCount<T>()
	{
		return Enum.GetValues(typeof(T)).Length;
	}
}
