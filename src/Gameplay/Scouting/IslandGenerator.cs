using UnityEngine;

public class IslandGenerator : MonoBehaviour
{
	[SerializeField]
	private int _minTiles = 3;
	[SerializeField]
	private int _maxTiles = 7;
	// Each tile is one of these at random; list a type more than once to make it more likely
	[SerializeField]
	private TileType[] _tileTypes;

	public Island Generate()
	{
		return Generate(Random.Range(_minTiles, _maxTiles + 1));
	}

	public Island Generate(int numTiles)
	{
		Island island = new Island();
		for (int i = 0; i < numTiles; i++)
		{
			island.AddTile(island.GetEmptyNeighbour(), _tileTypes.Choose());
		}
		return island;
	}
}
