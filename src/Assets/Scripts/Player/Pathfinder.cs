/*
 * Finds shortest hex paths with A*, where every step costs 1 and the heuristic is the hex distance
 * to the destination. Scores, predecessors and traversability live in grid-sized arrays addressed
 * through GetColumn and GetRow. The class orders its own priority queue by f score through
 * Compare. Each GetPath call wipes scores and the traversability cache first, so one search never
 * reuses another's data.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Searches the map for optimal paths.
/// </summary>
public class Pathfinder : SingletonBehaviour<Pathfinder>, IComparer<HexCoordinate> {
	public enum Traversability { Unchecked, Traversable, NotTraversable }

	[SerializeField]
	private bool _debugLastPath;

	private float[,] _fScores;
	private float[,] _gScores;
	// a.k.a. "cameFrom"
	private HexCoordinate[,] _previousCellTable;
	/// <summary>
	/// Filled lazily during a search by GetCachedTraversability; Unchecked means the cell hasn't
	/// been asked about in this search.
	/// </summary>
	private Traversability[,] _traversabilities;

	private HexCoordinate _gridOffset;

	private HexCoordinate lastSource;
	private HexCoordinate lastDestination;

	#region Unity Callbacks

	public override void Awake() {
		base.Awake();

		// Origin shift so coordinates around the world centre map to the middle of the arrays. It
		// reads TileManager's grid size, so TileManager must be ready before this Awake runs.
		_gridOffset = HexCoordinate.FromCartesian(-new Vector2(TileManager.Instance.GridWidth * 0.5f,
																0.66f * TileManager.Instance.GridHeight * 0.5f));

		_gScores = new float[TileManager.Instance.GridWidth, TileManager.Instance.GridHeight];
		_fScores = new float[TileManager.Instance.GridWidth, TileManager.Instance.GridHeight];
		_previousCellTable = new HexCoordinate[TileManager.Instance.GridWidth, TileManager.Instance.GridHeight];
		_traversabilities = new Traversability[TileManager.Instance.GridWidth, TileManager.Instance.GridHeight];
	}

	#endregion Unity Callbacks


	#region Public Methods

	public void SetDebugDrawingEnabled(bool enabled) {
		_debugLastPath = enabled;
	}

	public List<HexCoordinate> GetPath(HexCoordinate source, HexCoordinate destination) {
		ResetCache();
		// The source gets a g score of 0 before being queued, because Compare reads f scores from
		// the arrays.
		SetScore(source, GetHeuristic(source, destination), 0);

		// Invariant: camefrom = dictionary(node -> node.camefrom)

		PriorityQueue<HexCoordinate> exploredCoordinates = new PriorityQueue<HexCoordinate>(this);
		exploredCoordinates.Enqueue(source);

		while (exploredCoordinates.Count > 0) {
			HexCoordinate current = exploredCoordinates.Dequeue();
			// Only the source, the destination and tiles whose buildings are traversable get
			// expanded. A path therefore runs over such buildings between its endpoints.
			if (current == destination) {
				// Reconstruct pathway
				List<HexCoordinate> path = new List<HexCoordinate>() { source };
				// Walks predecessors back, inserting each one after the source. For source A, then
				// B, then C, the list goes [A], [A, C], [A, B, C]. If source equals destination
				// the result is just [source].
				while (current != source) {
					path.Insert(1, current);
					current = GetPreviousCell(current);
				}

				return path;
			}

			foreach (HexCoordinate neighbour in current.GetNeighbours()) {
				if (GetCachedTraversability(neighbour, source, destination)) {
					float provisionalGScore = GetGScore(current) + 1; // neighbours are always 1 apart

					// Unvisited cells hold infinity, so the first finite score always wins. An
					// improved cell is queued again rather than re-sorted.
					if (provisionalGScore < GetGScore(neighbour)) {
						SetScore(neighbour, provisionalGScore + GetHeuristic(neighbour, destination), provisionalGScore);
						SetPreviousCell(neighbour, current);
						exploredCoordinates.Enqueue(neighbour);
					}
				}
			}
		}

		// No path found
		return null;
	}

	private void ResetCache() {
		int gridWidth = TileManager.Instance.GridWidth;
		int gridHeight = TileManager.Instance.GridHeight;
		for (int x = 0; x < gridWidth; x++) {
			for (int y = 0; y < gridHeight; y++) {
				_fScores[x, y] = Mathf.Infinity;
				_gScores[x, y] = Mathf.Infinity;
				_traversabilities[x, y] = Traversability.Unchecked;
			}
		}
	}

	public bool IsTraversable(HexCoordinate coordinate, HexCoordinate source, HexCoordinate destination) {
		// Endpoints count as traversable whatever stands on them, so a path can start and end on
		// any building.
		if (coordinate == destination) {
			return true;
		}

		if (coordinate == source) {
			return true;
		}

		Tile tile = TileManager.Instance.GetTileAtPosition(coordinate);
		return (tile != null) &&
			   (tile.HasBuilding) &&
			   (tile.Building.IsTraversable);
	}

	public bool GetCachedTraversability(HexCoordinate coordinate, HexCoordinate source, HexCoordinate destination) {
		int row = GetRow(coordinate);
		int column = GetColumn(coordinate);
		// Coordinates outside the arrays are blocked.
		if (column < 0 || column >= _traversabilities.GetLength(0) || row < 0 || row >= _traversabilities.GetLength(1)) {
			return false;
		}
		Traversability traversable = _traversabilities[column, row];
		if (traversable == Traversability.Unchecked) {
			traversable = IsTraversable(coordinate, source, destination) ? Traversability.Traversable : Traversability.NotTraversable;
			_traversabilities[column, row] = traversable;
		}
		return traversable == Traversability.Traversable;
	}

	#endregion Public Methods


	#region Private Methods

	private float GetHeuristic(HexCoordinate coordinateA, HexCoordinate coordinateB) {
		return coordinateA.DistanceTo(coordinateB); // Using Manhattan - might be too slow for a big map
	}

	private void SetScore(HexCoordinate coordinate, float fScore, float gScore) {
		int row = GetRow(coordinate);
		int column = GetColumn(coordinate);
		_fScores[column, row] = fScore;
		_gScores[column, row] = gScore;
	}

	private float GetGScore(HexCoordinate coordinate) {
		int row = GetRow(coordinate);
		int column = GetColumn(coordinate);
		return _gScores[column, row];
	}

	private float GetFScore(HexCoordinate coordinate) {
		int row = GetRow(coordinate);
		int column = GetColumn(coordinate);
		return _fScores[column, row];
	}

	private HexCoordinate GetPreviousCell(HexCoordinate coordinate) {
		int row = GetRow(coordinate);
		int column = GetColumn(coordinate);
		return _previousCellTable[column, row];
	}

	private void SetPreviousCell(HexCoordinate coordinate, HexCoordinate previousCoordinate) {
		int row = GetRow(coordinate);
		int column = GetColumn(coordinate);
		_previousCellTable[column, row] = previousCoordinate;
	}

	private int GetRow(HexCoordinate coordinate) {
		return coordinate.Z - _gridOffset.Z;
	}

	private int GetColumn(HexCoordinate coordinate) {
		// Converts axial X and Z to an offset column, shifting by half the row index rounded down
		// to even. Relative X 2 and Z 3 gives column 2 + (3 - 1) / 2 = 3 and row 3.
		return (coordinate.X - _gridOffset.X + ((coordinate.Z - _gridOffset.Z - ((coordinate.Z - _gridOffset.Z) & 1)) / 2));
	}

	public int Compare(HexCoordinate x, HexCoordinate y) {
		float fScore1 = GetFScore(x);
		float fScore2 = GetFScore(y);
		// Equal f scores compare as 0, which leaves their order to the queue.
		if (fScore1 == fScore2) return 0;
		else if (fScore1 > fScore2) return 1;
		else return -1;
	}

	#endregion Private Methods
}
