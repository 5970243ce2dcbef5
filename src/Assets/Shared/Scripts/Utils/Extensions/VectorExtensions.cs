/*
 * Small conversions for Unity vectors: replacing z, dropping z or adding a zero z, turning a 2-D
 * position into a hex coordinate through HexCoordinate.FromCartesian, and reading a heading.
 */
using UnityEngine;

public static class VectorExtensions
{
	public static Vector3 WithZ(this Vector3 vector, float z)
	{
		return new Vector3(vector.x, vector.y, z);
	}

	public static Vector2 ToVector2(this Vector3 vector)
	{
		return new Vector2(vector.x, vector.y);
	}

	public static Vector3 ToVector3(this Vector2 vector)
	{
		return new Vector3(vector.x, vector.y, 0f);
	}

	public static HexCoordinate ToHexCoordinate(this Vector2 position)
	{
		return HexCoordinate.FromCartesian(position);
	}

	// Compass heading in degrees: 0 along +y, 90 along +x (clockwise from up).
	public static float Angle(this Vector2 vector)
	{
		// Atan2 gets x first, which puts 0 on +y; results run from -180 to 180, so (0,-1) gives
		// 180 and (-1,0) gives -90 rather than 270.
		return Mathf.Atan2(vector.x, vector.y) * Mathf.Rad2Deg;
	}
}
