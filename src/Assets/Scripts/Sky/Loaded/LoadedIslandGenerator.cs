/*
 * Builds an Island from a serialized IslandData entry, adding one tile per position.
 */
using UnityEngine;

public class LoadedIslandGenerator : MonoBehaviour
{
	[SerializeField]
	private IslandData[] _islandData;

	private int _currentIndex;

	public Island Generate(int index)
	{
		Island island = new Island();

		// The count comes from _x, so the _y, _z and _tileType arrays must be at least as long.
		for (int i = 0; i < _islandData[index]._x.Length; i++)
		{
			island.AddTile(
				new HexCoordinate(
					_islandData[index]._x[i],
					_islandData[index]._y[i],
					_islandData[index]._z[i]), (TileType)_islandData[index]._tileType[i]);
		}

		return island;
	}
}
