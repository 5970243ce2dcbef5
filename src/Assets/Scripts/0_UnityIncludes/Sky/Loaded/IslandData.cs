using System;

// A hand-made island in cube coordinates: one entry per tile in each array.
[Serializable]
public class IslandData
{
	public int[] _x;
	public int[] _y;
	public int[] _z;
	public int[] _tileType;
}
