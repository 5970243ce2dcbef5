using System.Collections.Generic;
using UnityEngine;

public class TileManager : SingletonBehaviour<TileManager> {

	/// <summary>
	/// One list per TileType, indexed by (int)TileType. The lists themselves are created in Awake,
	/// so this array holds only nulls until then.
	/// </summary>
	private List<Tile>[] _tilesByType = new List<Tile>[EnumUtils.GetCount<TileType>()]; 
	private List<Tile> _recentlyReplacedTiles = new List<Tile>();
	private List<TileDecoration> _decorations = new List<TileDecoration>();
	private Dictionary<string, GameObject> _decorationNameDictionary = new Dictionary<string, GameObject>();
	private const int _gridWidth = 300;
	private const int _gridheight = 300;

	[SerializeField, EnumIndexed(typeof(TileType))]
	private GameObject[] _tilePrefabs;
	[SerializeField]
	private GameObject[] _tileDecorationPrefabs;
	[SerializeField]
	private Transform _tileParent;

	private int _numTiles;
	private Tile _mouseTile;
	private HexCoordinate _mouseCoordinate;
	private HexGrid<Tile> _tiles;
	private HexGrid<Tile[]> _tileNeighbours;

	/// <summary>
	/// Total number of tiles in the game.
	/// </summary>
	public int NumTiles { get { return _numTiles; } }

	/// <summary>
	/// The width of the game's tile grid, representing the whole map.
	/// </summary>
	public int GridWidth { get { return _gridWidth; } }

	/// <summary>
	/// The height of the game's tile grid, representing the whole map.
	/// </summary>
	public int GridHeight { get { return _gridheight; } }

	/// <summary>
	/// The tile that the mouse is currently hovering over.  Note: This will be null when the mouse is not over a tile.
	/// </summary>
	public Tile MouseTile { get { return _mouseTile; } }

	/// <summary>
	/// The tile coordinate that the mouse is currently hovering over.
	/// </summary>
	public HexCoordinate MouseCoordinate { get { return _mouseCoordinate; } }

	/// <summary>
	/// Returns an iterator to iterate over all tiles registered with the tile manager.
	/// </summary>
	public System.Collections.IEnumerable AllTiles { get { return _tiles; } }

	/// <summary>
	/// Returns true if the mouse is currently over a tile, false otherwise.
	/// </summary>
	public bool IsMouseOverTile { get { return _mouseTile != null; } }

	public override void Awake() {
		base.Awake();

		// RegisterTile writes into these grids, so they must exist before any tile registers.
		_tiles = new HexGrid<Tile>(_gridWidth, _gridheight);
		_tileNeighbours = new HexGrid<Tile[]>(_gridWidth, _gridheight);

		//Optimised initialisation of the lists (without the use of LINQ)
		for( int i=0; i<_tilesByType.Length; ++i )
			_tilesByType[i] = new List<Tile>();

		// Decorations are keyed by sanitised name. If two prefabs share a name, the first one in
		// the array wins and later ones are ignored rather than throwing.
		for(int i = 0; i < _tileDecorationPrefabs.Length; i++) {
			if(!_decorationNameDictionary.ContainsKey(_tileDecorationPrefabs[i].GetSanitisedName()))
				_decorationNameDictionary.Add(_tileDecorationPrefabs[i].GetSanitisedName(), _tileDecorationPrefabs[i]);
		}
	}

	/// <summary>
	/// Adds a tile at the specified world position.
	/// </summary>
	/// <remarks>
	/// Note: this should only be called from the Tile Awake function.
	/// </remarks>
	public void RegisterTile(HexCoordinate coordinate, Tile tile) {
		_tiles.SetCell(coordinate, tile);
		_tilesByType[(int)tile.TileType].Add(tile);
		tile.transform.parent = _tileParent;
		_numTiles++;

		// Neighbour arrays are snapshots. Every neighbour of the new cell gets its array rebuilt
		// so it includes this tile. The new tile's own array is stored last.
		var neighbours = _tiles.GetNeighbours(coordinate);
		for(int i = 0; i < neighbours.Count; i++) {
			_tileNeighbours.SetCell(neighbours[i].Coordinate, _tiles.GetNeighbours(neighbours[i].Coordinate).ToArray());
		}
		_tileNeighbours.SetCell(coordinate, neighbours.ToArray());
	}

	/// <summary>
	/// Removes a tile at the specified world position.
	/// </summary>
	/// <remarks>
	/// Note: this should only be called from the Tile OnDestroy function.
	/// </remarks>
	public void DeregisterTile(Tile tile) {
		// The type list and count are updated in both branches, because the replaced tile was
		// counted when it registered.
		_tilesByType[(int)tile.TileType].Remove(tile);
		_numTiles--;
		//Don't deregister a tile if it is about to be replaced by another
		if(!_recentlyReplacedTiles.Contains(tile)) {
			_tiles.ClearCell(tile.Coordinate);
			_tileNeighbours.ClearCell(tile.Coordinate);

			var neighbours = _tiles.GetNeighbours(tile.Coordinate);
			for(int i = 0; i < neighbours.Count; i++)
				_tileNeighbours.SetCell(neighbours[i].Coordinate, _tiles.GetNeighbours(neighbours[i].Coordinate).ToArray());
		} else {
			// Each entry is consumed once, so the list only holds tiles whose destroy is still
			// pending.
			_recentlyReplacedTiles.Remove(tile);
		}
	}

	public void ShowDecorations() {
		for(int i = 0; i < _decorations.Count; i++)
			_decorations[i].SetVisibility(true);
	}

	public void HideDecorations() {
		for(int i = 0; i < _decorations.Count; i++)
			_decorations[i].SetVisibility(false);
	}

	#region Tile Replacement
	/// <summary>
	/// Replaces a tile of one type with a new tile of another type, keeping  the position (but not rotation) the same.
	/// This also ends up moving any buildings on the old tile to the new tile.
	/// </summary>
	/// <param name="oldTile"> The old tile that will be destroyed.</param>
	/// <param name="replacementTiletype"> The type of the new tile.</param>
	public Tile ReplaceTile(Tile oldTile, TileType replacementTiletype) {
		//Store references that we need later
		Building building = oldTile.Building;
		Vector3 replacementPosition = oldTile.transform.position;

		//Clear the old tile and destroy it
		_recentlyReplacedTiles.Add(oldTile);
		// The cell is emptied before Instantiate so the replacement's registration fills it.
		// Neighbour caches are rebuilt at that point.
		_tiles.ClearCell(oldTile.Coordinate);

		//Instantiate new tile
		GameObject replacementTile = Instantiate(GetTilePrefab(replacementTiletype), replacementPosition, Quaternion.identity);
		Tile worldTileCScript = replacementTile.GetComponent<Tile>();

		//If the original tile had a building on it, put it on the new tile and trigger a tile changed
		//event.
		if (building != null)
		{
			worldTileCScript.AttachBuilding(building);
			building.OnTileReplaced();
			building.AttachToTile(worldTileCScript);
		}

		// Destroy is deferred until the end of the frame. When this event fires, the old tile
		// still exists and is still counted in NumTiles and its type list.
		SingletonBehaviour<WorldManager>.Instance.TriggerWorldEvent(WorldEvent.TileChange);
		Destroy(oldTile.gameObject);
		return worldTileCScript;
	}
	#endregion

	public void RegisterTileDecoration(TileDecoration decoration) {
		_decorations.Add(decoration);
	}

	public void DeregisterTileDecoration(TileDecoration decoration) {
		_decorations.Remove(decoration);
	}

	#region Tile and decoration retrieval
	/// <summary>
	/// Returns the tile prefab associated with the tile type given, otherwise returns null.
	/// </summary>
	public GameObject GetTilePrefab(TileType tileType) {
		return _tilePrefabs[(int)tileType];
	}

	/// <summary>
	/// Returns the decoration prefab with the name specified.
	/// </summary>
	public GameObject GetDecorationPrefab(string name) {
		// Throws KeyNotFoundException for a name with no registered decoration prefab.
		return _decorationNameDictionary[name];
	}

	/// <summary>
	/// Returns the tile at the world position given, otherwise returns null.
	/// </summary>
	public Tile GetTileAtPosition(HexCoordinate coordinate) {
		return _tiles.GetCell(coordinate);
	}

	/// <summary>
	/// Returns the tile at the world position given, otherwise returns null.
	/// </summary>
	public Tile GetTileAtPosition(Vector2 position) {
		return _tiles.GetCell(position.ToHexCoordinate());
	}
	#endregion

	#region Tile position checking
	/// <summary>
	/// Returns true if the specified tile coordinate is on the grid.
	/// </summary>
	public bool IsPositionValid(HexCoordinate coordinate) {
		return _tiles.IsOnGrid(coordinate);
	}

	/// <summary>
	/// Returns true if the specified world position is on the grid.
	/// </summary>
	public bool IsPositionValid(Vector2 position) {
		return _tiles.IsOnGrid(position.ToHexCoordinate());
	}

	/// <summary>
	/// Returns true if the specified world position does not contain a tile.
	/// </summary>
	public bool IsPositionEmpty(HexCoordinate coordinate) {
		return _tiles.IsCellEmpty(coordinate);
	}

	/// <summary>
	/// Returns true if the specified world position does not contain a tile.
	/// </summary>
	public bool IsPositionEmpty(Vector2 position) {
		return _tiles.IsCellEmpty(position.ToHexCoordinate());
	}
	#endregion

	#region Neighbour tile retrieval
	/// <summary>
	/// Returns the neighbouring tiles of the tile given (if any).
	/// </summary>
	public Tile[] GetNeighbours(Tile tile) {
		return _tileNeighbours.GetCell(tile.Coordinate);
	}

	/// <summary>
	/// Returns the neighbouring tiles of the same type as the tile given (if any.)
	/// </summary>
	public List<Tile> GetNeighboursOfType(Tile tile, TileType tileType) {
		return GetNeighboursOfType(tile.Coordinate, tileType);
	}

	/// <summary>
	/// Returns the neighbouring tiles of the same type as the tile given (if any.)
	/// </summary>
	public List<Tile> GetNeighboursOfType(HexCoordinate coordinate, TileType tileType) {
		List<Tile> neighbours = new List<Tile>();
		// The cache is null for cells that never had a tile registered or were cleared. In that
		// case an empty list is returned.
		Tile[] cached = _tileNeighbours.GetCell(coordinate);
		if( cached != null )
			for( int i=0; i<cached.Length; ++i )
				if( cached[i].TileType == tileType )
					neighbours.Add(cached[i]);
		return neighbours;
	}

	/// <summary>
	/// Returns the neighbouring tiles of the tile at the given coordinate (if any).
	/// </summary>
	public Tile[] GetNeighbours(HexCoordinate coordinate) {
		return _tileNeighbours.GetCell(coordinate);
	}
	#endregion

	#region Radial tile retrieval
	/// <summary>
	/// Returns all tiles within a specified radius of the center tile (inclusive).  
	/// The center tile must be in the ile grid and the radius must be >=0
	/// </summary>
	public List<Tile> GetTilesInRadius(Tile tile, int radius) {
		return _tiles.GetCellsInRadius(tile.Coordinate, radius);
	}

	/// <summary>
	/// Returns all tiles within a specified radius of the center tile (inclusive).  
	/// The center tile must be in the ile grid and the radius must be >=0
	/// </summary>
	public List<Tile> GetTilesInRadius(HexCoordinate coordinate, int radius) {
		return _tiles.GetCellsInRadius(coordinate, radius);
	}
	#endregion

	/// <summary>
	/// Gets all tiles of a specified type
	/// </summary>
	public List<Tile> GetAllTilesOfType(TileType tileType) {
		// This is the live internal list, not a copy. It changes as tiles register and deregister.
		return _tilesByType[(int)tileType];
	}

	/// <summary>
	/// Gets the nearest tile of a specific type to a given position, iff such a tile exists.
	/// <param name="coordinate">The reference position.</param>
	/// <param name="tileType">The desired tile type.</param>
	/// <returns>
	/// The nearest tile of type tileType if such a tile exists, otherwise null.
	/// </returns>
	/// </summary>
	public Tile GetNearestTileOfType(HexCoordinate coordinate, TileType tileType) {
		Tile nearestTile = null;
		int nearestDist = int.MaxValue;
		List<Tile> validTiles = _tilesByType[(int)tileType];
		// A linear scan over every tile of the type. Strict < keeps the first tile found when
		// distances tie. An empty list returns null.
		for(int i = 0; i < validTiles.Count; i++) {
			int dist = validTiles[i].Coordinate.DistanceTo(coordinate);
			if(dist < nearestDist) {
				nearestDist = dist;
				nearestTile = validTiles[i];
			}
		}
		return nearestTile;
	}

	private void Update() {
		//Mouse Tile
		_mouseCoordinate = HexCoordinate.FromCartesian(Mouse.WorldPosition);
		_mouseTile = GetTileAtPosition(Mouse.WorldPosition);
	}
}
