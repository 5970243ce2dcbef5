/*
 * Stores hex cells as cube coordinates but keeps only x and z, deriving y as -x-z so the three
 * always sum to zero. FromCartesian and GetCartesian convert between cells and world-plane
 * positions using a unit cell width and a fixed row height, with z counting rows upward. The six
 * direction offsets drive neighbour lookup, stepping and facing. Arithmetic, equality and hashing
 * use x and z alone, and the two SaveField fields are what gets persisted.
 */
using System.Collections.Generic;
using UnityEngine;

public struct HexCoordinate : ISavable
{
	public enum Direction { East, SouthEast, SouthWest, West, NorthWest, NorthEast }

	private const float CELL_WIDTH = 1f;
	private const float ROW_HEIGHT = 0.5716f;

	public static readonly HexCoordinate East = new HexCoordinate(1, -1, 0);
	public static readonly HexCoordinate SouthEast = new HexCoordinate(1, 0, -1);
	public static readonly HexCoordinate SouthWest = new HexCoordinate(0, 1, -1);
	public static readonly HexCoordinate West = new HexCoordinate(-1, 1, 0);
	public static readonly HexCoordinate NorthWest = new HexCoordinate(-1, 0, 1);
	public static readonly HexCoordinate NorthEast = new HexCoordinate(0, -1, 1);

	private static readonly HexCoordinate[] _directionOffsets = { East, SouthEast, SouthWest, West, NorthWest, NorthEast };

	[SaveField]
	private int _x;
	[SaveField]
	private int _z;

	public int X { get { return _x; } }
	public int Y { get { return -_x - _z; } }
	public int Z { get { return _z; } }

	/// <summary>
	/// The y argument is not stored, since Y is recomputed from x and z; the operators pass 0 for
	/// it and still get the right cell.
	/// </summary>
	public HexCoordinate(int x, int y, int z)
	{
		_x = x;
		_z = z;
	}

	public static HexCoordinate FromCartesian(Vector2 cartesian)
	{
		float z = cartesian.y / ROW_HEIGHT;
		float x = cartesian.x / CELL_WIDTH - z * 0.5f;
		float y = -x - z;

		int rx = Mathf.RoundToInt(x);
		int ry = Mathf.RoundToInt(y);
		int rz = Mathf.RoundToInt(z);
		float dx = Mathf.Abs(rx - x);
		float dy = Mathf.Abs(ry - y);
		float dz = Mathf.Abs(rz - z);

		// The axis with the largest rounding error is rebuilt from the other two. If y's error is
		// largest, nothing changes, because the result ignores ry. Example: (1, 0) gives x 1, y
		// -1, z 0, the East offset.
		if (dx > dy && dx > dz)
		{
			rx = -ry - rz;
		}
		else if (dz >= dy)
		{
			rz = -rx - ry;
		}
		return new HexCoordinate(rx, -rx - rz, rz);
	}

	public static Vector3 SnapToHex(Vector3 position)
	{
		Vector2 snapped = FromCartesian(position).GetCartesian();
		return new Vector3(snapped.x, snapped.y, position.z);
	}

	public Vector2 GetCartesian()
	{
		return new Vector2((_x + _z * 0.5f) * CELL_WIDTH, _z * ROW_HEIGHT);
	}

	public int DistanceTo(HexCoordinate other)
	{
		// This is half the summed axis differences: from the origin to (2, -1, -1) it is (2 + 1 +
		// 1) / 2 = 2 steps.
		return (System.Math.Abs(_x - other._x) + System.Math.Abs(Y - other.Y) + System.Math.Abs(_z - other._z)) / 2;
	}

	public HexCoordinate GetCoordinateInDirection(Direction direction)
	{
		return this + _directionOffsets[(int)direction];
	}

	public HexCoordinate[] GetNeighbours()
	{
		HexCoordinate[] neighbours = new HexCoordinate[6];
		for (int i = 0; i < 6; i++)
		{
			neighbours[i] = this + _directionOffsets[i];
		}
		return neighbours;
	}

	// The direction whose step points most nearly towards the other coordinate.
	public Direction DirectionOfNeighbor(HexCoordinate neighbour)
	{
		// This also works for cells that are not adjacent. For the same cell every dot is 0, so
		// East is returned, because only a strictly larger dot replaces the first.
		Vector2 offset = neighbour.GetCartesian() - GetCartesian();
		int best = 0;
		float bestDot = float.MinValue;
		for (int i = 0; i < 6; i++)
		{
			Vector2 step = _directionOffsets[i].GetCartesian().normalized;
			float dot = offset.x * step.x + offset.y * step.y;
			if (dot > bestDot)
			{
				bestDot = dot;
				best = i;
			}
		}
		return (Direction)best;
	}

	public List<HexCoordinate> GetCoordinatesInRadius(int radius)
	{
		List<HexCoordinate> coordinates = new List<HexCoordinate>();
		// Yields 3r(r+1)+1 cells including the centre, e.g. 7 for radius 1. Radius 0 gives only
		// the centre and a negative radius gives an empty list.
		for (int dx = -radius; dx <= radius; dx++)
		{
			for (int dz = Mathf.Max(-radius, -dx - radius); dz <= Mathf.Min(radius, -dx + radius); dz++)
			{
				coordinates.Add(new HexCoordinate(_x + dx, 0, _z + dz));
			}
		}
		return coordinates;
	}

	// Positive steps turn clockwise by 60 degrees each.
	public HexCoordinate RotatedAround(HexCoordinate centre, int steps)
	{
		HexCoordinate offset = this - centre;
		int x = offset.X, y = offset.Y, z = offset.Z;
		// Brings any step count into 0..5, so -1 becomes 5 turns. Each turn maps (x, y, z) to (-y,
		// -z, -x), so East (1, -1, 0) becomes SouthEast (1, 0, -1).
		int turns = ((steps % 6) + 6) % 6;
		for (int i = 0; i < turns; i++)
		{
			int oldX = x;
			x = -y;
			y = -z;
			z = -oldX;
		}
		return centre + new HexCoordinate(x, y, z);
	}

	public static HexCoordinate operator +(HexCoordinate a, HexCoordinate b)
	{
		return new HexCoordinate(a._x + b._x, 0, a._z + b._z);
	}

	public static HexCoordinate operator -(HexCoordinate a, HexCoordinate b)
	{
		return new HexCoordinate(a._x - b._x, 0, a._z - b._z);
	}

	public static bool operator ==(HexCoordinate a, HexCoordinate b)
	{
		return a._x == b._x && a._z == b._z;
	}

	public static bool operator !=(HexCoordinate a, HexCoordinate b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is HexCoordinate && this == (HexCoordinate)obj;
	}

	public override int GetHashCode()
	{
		return _x * 92821 ^ _z;
	}

	public override string ToString()
	{
		return "(" + _x + ", " + Y + ", " + _z + ")";
	}
}
