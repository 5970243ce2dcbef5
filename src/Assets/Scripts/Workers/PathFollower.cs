using Serialization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves the object cell by cell along a hex path and notifies the IPathingListener components on
/// this object and its children.
/// </summary>
public class PathFollower : MonoBehaviour
{
	[SerializeField]
	private float _moveSpeed = 1f;

	private float _moveSpeedPercentBonus;

	[SaveField]
	private HexCoordinate _currentCoordinate;

	[SaveField]
	private HexCoordinate _nextCoordinate;

	[SaveField]
	private int _currentPathIndex;

	[SaveField]
	private List<HexCoordinate> _currentPath;

	[SerializeField]
	private bool _debugMode;

	private IPathingListener[] _pathingListeners;

	private HexCoordinate.Direction _currentDirection;

	public float MoveSpeed
	{
		get
		{
			return _moveSpeed;
		}
	}

	public HexCoordinate CurrentCoordinate
	{
		get
		{
			return _currentCoordinate;
		}
	}

	private void Awake()
	{
		_pathingListeners = GetComponentsInChildren<IPathingListener>();
	}

	private void Start()
	{
		// While a scene is loading, the saved coordinate is kept instead of being taken from the
		// position.
		if (!AutoSingletonBehaviour<SceneLoader>.Instance.IsCurrentlyLoading)
		{
			_currentCoordinate = base.transform.position.ToVector2().ToHexCoordinate();
		}
	}

	public HexCoordinate.Direction GetCurrentDirection()
	{
		// The last direction is kept when next and current match, such as at rest or at the end of
		// a path.
		if (_currentCoordinate != _nextCoordinate)
		{
			_currentDirection = _currentCoordinate.DirectionOfNeighbor(_nextCoordinate);
		}
		return _currentDirection;
	}

	/// <summary>
	/// The path needs at least one cell, and the object snaps to the first one. A single-cell path
	/// makes next equal to current, so the next Update reports arrival.
	/// </summary>
	public void FollowPath(List<HexCoordinate> path)
	{
		base.transform.position = path[0].GetCartesian();
		_currentCoordinate = path[0];
		_currentPath = path;
		_currentPathIndex = 0;
		if (path.Count == 1)
		{
			_nextCoordinate = path[0];
		}
		else
		{
			_nextCoordinate = path[1];
		}
	}

	private void Update()
	{
		if (_currentPath != null)
		{
			if (_debugMode)
			{
				UnityEngine.Debug.Log("PATH NOT NULL");
			}
			if (_nextCoordinate == _currentCoordinate)
			{
				OnDestinationReached();
				return;
			}
			Vector2 toNextCell = _nextCoordinate.GetCartesian() - base.transform.position.ToVector2();
			float distToTarget = toNextCell.magnitude;
			// The bonus is a fraction of base speed. Speed 2 with a 0.5 bonus moves 3 units per
			// second.
			Vector2 moveVector = toNextCell.normalized * (_moveSpeed + _moveSpeed * _moveSpeedPercentBonus) * Time.deltaTime;
			float distToMove = moveVector.magnitude;
			if (_debugMode)
			{
				UnityEngine.Debug.Log("toNextCell: " + toNextCell + " distToTarget: " + distToTarget);
			}
			if (_debugMode)
			{
				UnityEngine.Debug.Log("moveVector: " + moveVector + " distToMove: " + distToMove);
			}
			bool reachedNextCell = false;
			// When this frame's step would reach or pass the cell, the object snaps to it instead,
			// so it never overshoots.
			if (distToMove >= distToTarget || distToTarget < 0.001f)
			{
				reachedNextCell = true;
				moveVector = toNextCell;
			}
			base.transform.position += moveVector.ToVector3();
			if (_debugMode)
			{
				UnityEngine.Debug.Log("reachedNextCell: " + reachedNextCell);
			}
			if (reachedNextCell)
			{
				HexCoordinate destination = _currentPath[_currentPath.Count - 1];
				// Traversability is checked each time a cell is reached, using the path's start
				// and destination.
				if (!SingletonBehaviour<Pathfinder>.Instance.IsTraversable(_nextCoordinate, _currentPath[0], destination))
				{
					if (_debugMode)
					{
						UnityEngine.Debug.Log("NOT TRAVERSABLE");
					}
					// The path is cleared before listeners are notified, so one of them can start
					// a new path.
					_currentPath = null;
					_currentPathIndex = 0;
					for (int i = 0; i < _pathingListeners.Length; i++)
					{
						_pathingListeners[i].OnNextCellNotTraversable(_nextCoordinate, destination);
					}
				}
				else
				{
					if (_debugMode)
					{
						UnityEngine.Debug.Log("TRAVERSABLE");
					}
					base.transform.position = _nextCoordinate.GetCartesian();
					for (int j = 0; j < _pathingListeners.Length; j++)
					{
						_pathingListeners[j].OnCoordinateVisited(_nextCoordinate);
					}
					_currentPathIndex++;
					_currentCoordinate = _nextCoordinate;
					// The index counts cells reached. With 4 cells, reaching index 3 means the
					// last cell and ends the path.
					if (_currentPathIndex < _currentPath.Count - 1)
					{
						_nextCoordinate = _currentPath[_currentPathIndex + 1];
					}
					else
					{
						OnDestinationReached();
					}
				}
			}
		}
	}

	private void OnDestinationReached()
	{
		HexCoordinate destination = _currentPath[_currentPath.Count - 1];
		// Cleared before listeners run, so a FollowPath call made from a listener is not thrown
		// away.
		_currentPath = null;
		_currentPathIndex = 0;
		if (_debugMode)
		{
			UnityEngine.Debug.Log("OnDestinationReached");
		}
		for (int i = 0; i < _pathingListeners.Length; i++)
		{
			_pathingListeners[i].OnDestinationReached(destination);
		}
	}

	public void SetMoveSpeedPercentBonus(float bonus)
	{
		_moveSpeedPercentBonus = bonus;
	}

	[ContextMenu("Print Path")]
	private void PrintPath()
	{
		if (_currentPath == null)
		{
			UnityEngine.Debug.Log("No path");
			return;
		}
		UnityEngine.Debug.Log("Current coordinate: " + _currentCoordinate, SingletonBehaviour<TileManager>.Instance.GetTileAtPosition(_currentCoordinate));
		UnityEngine.Debug.Log("Next coordinate: " + _nextCoordinate, SingletonBehaviour<TileManager>.Instance.GetTileAtPosition(_nextCoordinate));
		for (int i = 0; i < _currentPath.Count; i++)
		{
			UnityEngine.Debug.Log(string.Concat(i, ": ", _currentPath[i]));
		}
	}
}
