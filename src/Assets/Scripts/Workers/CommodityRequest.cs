/*
 * Saved record of one commodity delivery. A requester creates it, Assign binds a producer and a
 * worker, and it ends through Fulfill or a cancellation. The destroyed-party handlers pick their
 * cleanup from the worker's state. While fetching, the producer's commodity is registered as
 * available again. While delivering, only the request is cancelled. The surviving requester or
 * worker is then told.
 */
using Serialization;
using UnityEngine;

public class CommodityRequest : ISavable
{
	[SaveField]
	private CommodityProducer _producer;

	[SaveField]
	private CommodityRequester _requester;

	[SaveField]
	private Worker _worker;

	[SaveField]
	private bool _isAssigned;

	[SaveField]
	private int _distance;

	public bool IsAssigned
	{
		get
		{
			return _isAssigned;
		}
	}

	public CommodityProducer Producer
	{
		get
		{
			return _producer;
		}
	}

	public CommodityRequester Requester
	{
		get
		{
			return _requester;
		}
	}

	public Worker Worker
	{
		get
		{
			return _worker;
		}
	}

	public int Distance
	{
		get
		{
			return _distance;
		}
	}

	public CommodityRequest()
	{
	}

	public CommodityRequest(CommodityRequester requester)
	{
		_requester = requester;
	}

	public void Assign(CommodityProducer producer, Worker worker, int distance)
	{
		_worker = worker;
		_producer = producer;
		_isAssigned = true;
		// Stores the distance minus 3, so 10 is kept as 7. Fields are set before the worker is
		// notified, because OnJobAssigned reads the producer.
		_distance = distance - 3;
		_worker.OnJobAssigned(this);
	}

	public void Fulfill()
	{
		SingletonBehaviour<WorkerManager>.Instance.OnRequestFulfilled(this);
		_requester.FulfillRequest(this);
	}

	public void OnWorkerDestroyed()
	{
		if (_worker.State == WorkerState.FetchingCommodity)
		{
			SingletonBehaviour<WorkerManager>.Instance.OnRequestCancelled(this);
			SingletonBehaviour<WorkerManager>.Instance.RegisterAvailableCommodity(_producer);
			_requester.OnRequestCancelled(this);
		}
		else if (_worker.State == WorkerState.DeliveringCommodity)
		{
			SingletonBehaviour<WorkerManager>.Instance.OnRequestCancelled(this);
			_requester.OnRequestCancelled(this);
		}
	}

	/// <summary>
	/// An unassigned request has no worker, so only the manager is told.
	/// </summary>
	public void OnConsumerDestroyed()
	{
		if (_isAssigned)
		{
			if (_worker.State == WorkerState.FetchingCommodity)
			{
				SingletonBehaviour<WorkerManager>.Instance.OnRequestCancelled(this);
				SingletonBehaviour<WorkerManager>.Instance.RegisterAvailableCommodity(_producer);
				_worker.OnJobCancelled();
			}
			else if (_worker.State == WorkerState.DeliveringCommodity)
			{
				SingletonBehaviour<WorkerManager>.Instance.OnRequestCancelled(this);
				_worker.OnJobCancelled();
			}
		}
		else
		{
			SingletonBehaviour<WorkerManager>.Instance.OnRequestCancelled(this);
		}
	}

	/// <summary>
	/// Only a worker that is still fetching is cancelled here. A delivering worker already holds
	/// the commodity and carries on.
	/// </summary>
	public void OnProducerDestroyed()
	{
		UnityEngine.Debug.Log(string.Concat(_producer, " ", _requester, " ", _worker, " ", _isAssigned));
		if (_worker.State == WorkerState.FetchingCommodity)
		{
			SingletonBehaviour<WorkerManager>.Instance.OnRequestCancelled(this);
			_worker.OnJobCancelled();
			_requester.OnRequestCancelled(this);
		}
	}

	public override string ToString()
	{
		// Falls back to the requester's commodity while no producer is set.
		return string.Concat(((_producer == null) ? _requester.Commodity : _producer.Commodity), " Request : ", _producer, " > ", _requester, "\nAssigned Worker: ", (_worker == null) ? "UNASSIGNED" : _worker.ToString());
	}
}
