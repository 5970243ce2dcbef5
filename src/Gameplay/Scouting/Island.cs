/*
 * Stores an island as two parallel lists, coordinates and tile types, which AddTile grows together
 * so that index i of each describes the same tile. Both lists are [SaveField]s, so JSONConverter
 * saves and loads only these. GetCenter and GetEmptyNeighbour derive positions from the
 * coordinates alone.
 */
using System.Collections.Generic;
using UnityEngine;

public class Island : ISavable
{
	[SaveField]
	private List<HexCoordinate> _coordinates = new List<HexCoordinate>();
	[SaveField]
	private List<TileType> _tileTypes = new List<TileType>();

	public int NumTiles { get { return _coordinates.Count; } }

	public void AddTile(HexCoordinate coordinate, TileType tileType)
	{
		_coordinates.Add(coordinate);
		_tileTypes.Add(tileType);
	}

	public HexCoordinate GetCoordinate(int index)
	{
		return _coordinates[index];
	}

	public TileType GetTileType(int index)
	{
		return _tileTypes[index];
	}

	public int GetNumTilesOfType(TileType tileType)
	{
		int count = 0;
		for (int i = 0; i < _tileTypes.Count; i++)
		{
			if (_tileTypes[i] == tileType)
			{
				count++;
			}
		}
		return count;
	}

	// The hex nearest to the average position of the island's tiles.
	public HexCoordinate GetCenter()
	{
		if (_coordinates.Count == 0)
		{
			return new HexCoordinate();
		}
		Vector2 sum = Vector2.zero;
		for (int i = 0; i < _coordinates.Count; i++)
		{
			sum += _coordinates[i].GetCartesian();
		}
		// Positions are averaged in cartesian space and converted back once: tiles at cartesian
		// (0,0) and (2,0) give FromCartesian of (1,0).
		return HexCoordinate.FromCartesian(sum * (1f / _coordinates.Count));
	}

	// A random free hex adjacent to the island (the origin for an island without tiles).
	public HexCoordinate GetEmptyNeighbour()
	{
		if (_coordinates.Count == 0)
		{
			return new HexCoordinate();
		}
		List<HexCoordinate> candidates = new List<HexCoordinate>();
		for (int i = 0; i < _coordinates.Count; i++)
		{
			foreach (HexCoordinate neighbour in _coordinates[i].GetNeighbours())
			{
				// Skipping hexes already listed keeps every free neighbour equally likely, however
				// many island tiles it touches.
				if (!_coordinates.Contains(neighbour) && !candidates.Contains(neighbour))
				{
					candidates.Add(neighbour);
				}
			}
		}
		return candidates[Random.Range(0, candidates.Count)];
	}
}
