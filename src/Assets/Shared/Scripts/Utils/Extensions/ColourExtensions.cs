/*
 * Colour helpers: a copy with a new alpha, and conversion to HSV.
 */
using UnityEngine;

public static class ColourExtensions
{
	public static Color WithAlpha(this Color colour, float alpha)
	{
		return new Color(colour.r, colour.g, colour.b, alpha);
	}

	public static HSVColour ToHSV(this Color colour)
	{
		return new HSVColour(colour);
	}
}
