/*
 * Moves a worker between its home, a producer and a requester as a state machine driven by
 * path-follower callbacks. OnJobAssigned sends it from home to the producer, in the fetching
 * state. Reaching the producer picks up the commodity and heads for the requester, in the
 * delivering state. Arriving fulfils the job and sends it home, where it becomes AtHome and is
 * deactivated. If no path exists or the producer disappears, the job is cancelled with the manager
 * and the requester, and while fetching the producer's commodity is offered again. Roads walked
 * while carrying record heat.
 */
using Serialization;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PathFollower))]
public class Worker : MonoBehaviour, IPathingListener
{
	[SaveField]
	private WorkerState _state;

	[SaveField]
	private Commodity? _carriedCommodity;

	[SaveField]
	private CommodityRequest _currentJob;

	[SaveField]
	private WorkerHome _home;

	private PathFollower _pathFollower;

	/// <summary>
	/// Requires no job, being at home, and a satisfied home.
	/// </summary>
	public bool IsAvailable
	{
		get
		{
			return _currentJob == null && _state == WorkerState.AtHome && _home.IsSatisfied;
		}
	}

	public bool IsCarryingAnyCommodity
	{
		get
		{
			return _carriedCommodity.HasValue;
		}
	}

	/// <summary>
	/// Nullable Value throws when nothing is carried, so check IsCarryingAnyCommodity first.
	/// </summary>
	public Commodity CarriedCommodity
	{
		get
		{
			return _carriedCommodity.Value;
		}
	}

	public WorkerState State
	{
		get
		{
			return _state;
		}
	}

	public WorkerHome Home
	{
		get
		{
			return _home;
		}
	}

	public PathFollower PathFollower
	{
		get
		{
			return _pathFollower;
		}
	}

	public CommodityRequest CurrentJob
	{
		get
		{
			return _currentJob;
		}
	}

	private void Awake()
	{
		_pathFollower = GetComponent<PathFollower>();
		// Registration is skipped while a scene is loading.
		if (!AutoSingletonBehaviour<SceneLoader>.Instance.IsCurrentlyLoading)
		{
			SingletonBehaviour<WorkerManager>.Instance.RegisterWorker(this);
		}
	}

	public bool IsCarryingCommodity(Commodity commodity)
	{
		if (_carriedCommodity.HasValue)
		{
			return _carriedCommodity.Value == commodity;
		}
		return false;
	}

	private void PickupCommodity(Commodity commodity)
	{
		_carriedCommodity = commodity;
	}

	private void DropCommodity()
	{
		_carriedCommodity = null;
	}

	/// <summary>
	/// Setting a home deactivates the worker until a job arrives.
	/// </summary>
	public void SetHome(WorkerHome home)
	{
		_home = home;
		base.gameObject.SetActive(false);
	}

	public void OnJobAssigned(CommodityRequest job)
	{
		_currentJob = job;
		_state = WorkerState.FetchingCommodity;
		// The path runs from the home tile to the producer tile, and the worker is activated only
		// after it is set.
		_pathFollower.FollowPath(SingletonBehaviour<Pathfinder>.Instance.GetPath(_home.Building.Tile.Coordinate, job.Producer.Building.Tile.Coordinate));
		base.gameObject.SetActive(true);
	}

	private void Update()
	{
		// The global worker speed bonus is reapplied every frame.
		PathFollower.SetMoveSpeedPercentBonus(SingletonBehaviour<Player>.Instance.GetGlobalBonus(GlobalBonus.WorkerSpeed));
		// A producer destroyed while fetching reads as null, and the request handles the
		// cancellation.
		if (_state == WorkerState.FetchingCommodity && _currentJob.Producer == null)
		{
			_currentJob.OnProducerDestroyed();
		}
	}

	private void OnDestroy()
	{
		// Guarded by Game.Exists. The worker deregisters first, then lets its job clean up
		// according to the current state.
		if (Game.Exists)
		{
			SingletonBehaviour<WorkerManager>.Instance.DeregisterWorker(this);
			if (_currentJob != null)
			{
				_currentJob.OnWorkerDestroyed();
			}
		}
	}

	public void OnJobCancelled()
	{
		// ReturnHome runs before the commodity and job are cleared. If no path exists, it finishes
		// at once and the worker ends AtHome and inactive.
		ReturnHome();
		if (_carriedCommodity.HasValue)
		{
			DropCommodity();
		}
		_currentJob = null;
	}

	private void ReturnHome()
	{
		_state = WorkerState.ReturningHome;
		// Without a path, the worker is moved to home and arrival is handled at once.
		List<HexCoordinate> path = SingletonBehaviour<Pathfinder>.Instance.GetPath(_pathFollower.CurrentCoordinate, _home.Building.Tile.Coordinate);
		if (path != null)
		{
			_pathFollower.FollowPath(path);
			return;
		}
		base.transform.position = _home.transform.position;
		OnDestinationReached(_home.Building.Tile.Coordinate);
	}

	public void OnCoordinateVisited(HexCoordinate coordinate)
	{
		// Only a carrying worker records commodity and travel heat on the road tiles it visits.
		if (!_carriedCommodity.HasValue)
		{
			return;
		}
		Tile tileAtPosition = SingletonBehaviour<TileManager>.Instance.GetTileAtPosition(coordinate);
		if (tileAtPosition != null)
		{
			Road road = tileAtPosition.Building as Road;
			if (road != null)
			{
				road.History.RecordCommodityHeat(_carriedCommodity.Value);
				road.History.RecordTravelHeat();
			}
		}
	}

	public void OnDestinationReached(HexCoordinate destination)
	{
		switch (_state)
		{
		case WorkerState.FetchingCommodity:
		{
			_state = WorkerState.DeliveringCommodity;
			// The commodity is removed from the producer only when a route to the requester
			// exists. Otherwise the job is cancelled, and the producer's commodity is registered
			// as available again.
			List<HexCoordinate> path = SingletonBehaviour<Pathfinder>.Instance.GetPath(_currentJob.Producer.Building.Tile.Coordinate, _currentJob.Requester.Building.Tile.Coordinate);
			if (path != null)
			{
				_currentJob.Producer.RemoveCommodity();
				PickupCommodity(_currentJob.Producer.Commodity);
				_pathFollower.FollowPath(path);
			}
			else
			{
				SingletonBehaviour<WorkerManager>.Instance.OnRequestCancelled(_currentJob);
				SingletonBehaviour<WorkerManager>.Instance.RegisterAvailableCommodity(_currentJob.Producer);
				_currentJob.Requester.OnRequestCancelled(_currentJob);
				OnJobCancelled();
			}
			break;
		}
		case WorkerState.DeliveringCommodity:
			// Fulfils the job, drops the load, clears the job, then heads home.
			_currentJob.Fulfill();
			DropCommodity();
			_currentJob = null;
			ReturnHome();
			break;
		case WorkerState.ReturningHome:
			_state = WorkerState.AtHome;
			base.gameObject.SetActive(false);
			break;
		}
	}

	public void OnNextCellNotTraversable(HexCoordinate nextCoordinate, HexCoordinate destination)
	{
		// Repaths to the same destination from the current cell. If that fails, fetching and
		// delivering jobs are cancelled as elsewhere, and a worker returning home retries going
		// home.
		List<HexCoordinate> path = SingletonBehaviour<Pathfinder>.Instance.GetPath(_pathFollower.CurrentCoordinate, destination);
		if (path != null)
		{
			_pathFollower.FollowPath(path);
		}
		else if (_state == WorkerState.FetchingCommodity)
		{
			SingletonBehaviour<WorkerManager>.Instance.OnRequestCancelled(_currentJob);
			SingletonBehaviour<WorkerManager>.Instance.RegisterAvailableCommodity(_currentJob.Producer);
			_currentJob.Requester.OnRequestCancelled(_currentJob);
			OnJobCancelled();
		}
		else if (_state == WorkerState.DeliveringCommodity)
		{
			SingletonBehaviour<WorkerManager>.Instance.OnRequestCancelled(_currentJob);
			_currentJob.Requester.OnRequestCancelled(_currentJob);
			OnJobCancelled();
		}
		else if (_state == WorkerState.ReturningHome)
		{
			// ReturnHome moves the worker straight home when no path exists, so this retry always
			// ends.
			ReturnHome();
		}
	}

	[ContextMenu("Print Job")]
	private void PrintJob()
	{
		UnityEngine.Debug.Log(_currentJob);
	}
}
