using System;

/// <summary>
/// Serializable tile data, kept as four int arrays of coordinates and tile type.
/// </summary>
[Serializable]
public class IslandData
{
	public int[] _x;
	public int[] _y;
	public int[] _z;
	public int[] _tileType;
}
