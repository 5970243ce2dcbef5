/*
 * Matches consumers' commodity requests with waiting producers and free workers, then sends any
 * producer still waiting to the nearest deposit of its commodity. Other components call the
 * register and request methods. Each Update rebuilds the free-worker list from all registered
 * workers and re-sorts pending requests, then assigns requests to consumers first and to deposits
 * second. An assignment picks the producer or deposit with the shortest path inside a shared
 * region, then the worker whose home gives the shortest combined path. It then moves the request,
 * producer and worker out of their waiting lists. OnRequestFulfilled and OnRequestCancelled take
 * finished requests back out of the assigned lists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WorkerManager : SingletonBehaviour<WorkerManager>
{
    [SerializeField]
    private GameObject _workerPrefab;
    [SerializeField]
    private GameObject _advancedworkerPrefab;

    /// <summary>
    /// Rebuilt from _allWorkers at the start of every Update; a worker leaves it when it is
    /// assigned or when its IsAvailable turns false.
    /// </summary>
    [SaveField]
    private List<Worker> _unassignedAvailableWorkers = new List<Worker>();
    [SaveField]
    private List<Worker> _assignedWorkers = new List<Worker>();

    /// <summary>
    /// Producers with a commodity ready and no destination yet; a successful assignment to a
    /// consumer or to a deposit removes the producer from here.
    /// </summary>
    [SaveField]
    private List<CommodityProducer> _waitingProducers = new List<CommodityProducer>();

    /// <summary>
    /// Pending requests, ordered by RequestComparer whenever Update calls Resort; a request moves
    /// to _assignedRequests once both a producer and a worker are found for it.
    /// </summary>
    [SaveField]
    private SortedList<CommodityRequest> _unassignedRequests = new SortedList<CommodityRequest>(new RequestComparer());
    [SaveField]
    private List<CommodityRequest> _assignedRequests = new List<CommodityRequest>();

    [SaveField]
    private List<Worker> _allWorkers = new List<Worker>();

    /// <summary>
    /// Unlike the lists above it has no SaveField attribute; it is filled only through
    /// RegisterCommodityDeposit.
    /// </summary>
    private List<CommodityDeposit> _commodityDeposits = new List<CommodityDeposit>();

    public int NumAvailableWorkers
    {
        get { return _unassignedAvailableWorkers.Count; }
    }

    public int TotalWorkerCount
    {
        get { return _allWorkers.Count; }
    }

    /// <summary>
    /// Counts pending and assigned requests together.
    /// </summary>
    public int NumTotalRequests
    {
        get { return _unassignedRequests.Count + _assignedRequests.Count; }
    }

    public List<Worker> AllWorkers
    {
        get { return _allWorkers; }
    }

    /// <summary>
    /// Case-insensitive prefix test: a name such as "AdvancedMiner" gets the advanced prefab, and
    /// every other name gets the basic one.
    /// </summary>
    public GameObject GetWorkerPrefab(string name)
    {
        if (name.ToLower().StartsWith("advanced"))
            return _advancedworkerPrefab;

        return _workerPrefab;
    }

    /// <summary>
    /// Adds without a duplicate check; TryDeregisterAvailableCommodity uses List.Remove, which
    /// drops only the first match and does nothing if the producer is absent.
    /// </summary>
    public void RegisterAvailableCommodity(CommodityProducer producer)
    {
        _waitingProducers.Add(producer);
    }

    public void TryDeregisterAvailableCommodity(CommodityProducer producer)
    {
        _waitingProducers.Remove(producer);
    }

    public void RegisterWorker(Worker worker)
    {
        _allWorkers.Add(worker);
    }

    /// <summary>
    /// Removing it from _unassignedAvailableWorkers matters because Update prunes that list only by
    /// IsAvailable, not by membership in _allWorkers.
    /// </summary>
    public void DeregisterWorker(Worker worker)
    {
        _allWorkers.Remove(worker);
        _unassignedAvailableWorkers.Remove(worker);
    }

    public void RegisterCommodityDeposit(CommodityDeposit deposit)
    {
        _commodityDeposits.Add(deposit);
    }

    public void DeregisterCommodityDeposit(CommodityDeposit deposit)
    {
        _commodityDeposits.Remove(deposit);
    }

    /// <summary>
    /// Only queues the request; matching happens later in Update, so the returned request stays
    /// unassigned at least until then.
    /// </summary>
    public CommodityRequest RequestCommodity(CommodityConsumer consumer)
    {
        CommodityRequest request = new CommodityRequest(consumer);
        _unassignedRequests.Add(request);

        return request;
    }

    /// <summary>
    /// The worker leaves _assignedWorkers here and rejoins the free list on a later Update once its
    /// IsAvailable is true.
    /// </summary>
    public void OnRequestFulfilled(CommodityRequest request)
    {
        _assignedWorkers.Remove(request.Worker);
        _assignedRequests.Remove(request);
    }

    /// <summary>
    /// IsAssigned tells which list holds the request: an assigned request also releases its worker,
    /// while a pending one only leaves the sorted list.
    /// </summary>
    public void OnRequestCancelled(CommodityRequest request)
    {
        if (request.IsAssigned)
        {
            _assignedRequests.Remove(request);
            _assignedWorkers.Remove(request.Worker);
        }
        else
        {
            _unassignedRequests.Remove(request);
        }
    }

    private void Update()
    {
        // Drop workers that are no longer available; --i keeps the loop on the element that has
        // moved into slot i.
        for (int i = 0; i < _unassignedAvailableWorkers.Count; ++i)
        {
            if (!_unassignedAvailableWorkers[i].IsAvailable)
            {
                _unassignedAvailableWorkers.RemoveAt(i);
                --i;
            }
        }

        // Add every available registered worker not yet listed; Contains makes this a linear scan
        // for each worker.
        for (int i = 0; i < _allWorkers.Count; ++i)
        {
            if (_allWorkers[i].IsAvailable && !_unassignedAvailableWorkers.Contains(_allWorkers[i]))
            {
                _unassignedAvailableWorkers.Add(_allWorkers[i]);
            }
        }

        // Re-sort before matching so that requests are visited in comparer order.
        _unassignedRequests.Resort();

        // The loop stops as soon as no producers or no free workers are left, and the remaining
        // requests wait for a later frame.
        for (int i = 0; i < _unassignedRequests.Count; ++i)
        {
            if (_waitingProducers.Count == 0)
                break;

            if (_unassignedAvailableWorkers.Count == 0)
                break;

            // On success the request carries its Producer and Worker, which are used to take them
            // out of the waiting lists before the request leaves the pending list.
            if (TryAssignCommodityToConsumer(_unassignedRequests[i]))
            {
                _assignedRequests.Add(_unassignedRequests[i]);

                _waitingProducers.Remove(_unassignedRequests[i].Producer);
                _unassignedAvailableWorkers.Remove(_unassignedRequests[i].Worker);
                _assignedWorkers.Add(_unassignedRequests[i].Worker);

                _unassignedRequests.RemoveAt(i);
                --i;
            }
        }

        // Only producers left after consumer matching reach deposits, so consumers get the first
        // claim on each frame's producers and workers.
        for (int i = 0; i < _waitingProducers.Count; ++i)
        {
            if (_commodityDeposits.Count == 0)
                break;

            if (_unassignedAvailableWorkers.Count == 0)
                break;

            CommodityRequest request;

            if (TryAssignCommodityToDeposit(_waitingProducers[i], out request))
            {
                _assignedRequests.Add(request);

                _waitingProducers.Remove(request.Producer);
                _unassignedAvailableWorkers.Remove(request.Worker);
                _assignedWorkers.Add(request.Worker);

                // When request.Producer is the producer at slot i, removing it shifts the next
                // producer into slot i, and --i revisits that slot.
                --i;
            }
        }
    }

    /// <summary>
    /// Pairs a producer with the nearest deposit for its commodity and the best free worker, and
    /// returns a new assigned request. totalLength adds the producer-to-deposit path to the
    /// worker's home-to-producer and home-to-deposit paths: with paths of 5, 3 and 4 it is 12,
    /// while actualLength stays 5. The total goes to the three building histories and to the
    /// request; only actualLength goes to the kingdom history.
    /// </summary>
    private bool TryAssignCommodityToDeposit(CommodityProducer producer, out CommodityRequest request)
    {
        int pathLength = 0;
        int actualLength = 0;
        int totalLength = 0;

        CommodityDeposit deposit = FindAvailableDeposit(producer, out pathLength);

        if (deposit != null)
        {
            totalLength += pathLength;
            actualLength = pathLength;

            Worker worker = FindAvailableWorker(producer, deposit, out pathLength);

            if (worker != null)
            {
                totalLength += pathLength;

                producer.Building.History.RecordDistanceSample(totalLength, worker);
                deposit.Building.History.RecordDistanceSample(totalLength, worker);
                worker.Home.Building.History.RecordDistanceSample(totalLength, worker);

                request = new CommodityRequest(deposit);
                request.Assign(producer, worker, totalLength);

                KingdomHistoryManager.Instance.AddCommodityDistanceSample(producer.Commodity, actualLength);

                return true;
            }
        }

        request = null;
        return false;
    }

    /// <summary>
    /// Same scoring as TryAssignCommodityToDeposit, but it assigns the existing request to the
    /// nearest waiting producer instead of creating a request for a deposit.
    /// </summary>
    private bool TryAssignCommodityToConsumer(CommodityRequest request)
    {
        int producerPathLength = 0;
        int actualLength = 0;
        int totalLength = 0;

        CommodityProducer producer = FindAvailableCommodity(request.Requester, out producerPathLength);
        if (producer != null)
        {
            totalLength += producerPathLength;
            actualLength = producerPathLength;

            Worker worker = FindAvailableWorker(producer, request.Requester, out producerPathLength);

            if (worker != null)
            {
                totalLength += producerPathLength;

                producer.Building.History.RecordDistanceSample(totalLength, worker);
                request.Requester.Building.History.RecordDistanceSample(totalLength, worker);
                worker.Home.Building.History.RecordDistanceSample(totalLength, worker);

                request.Assign(producer, worker, totalLength);

                KingdomHistoryManager.Instance.AddCommodityDistanceSample(producer.Commodity, actualLength);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns null when Matter has reached MatterCap, or when no region connected to the
    /// producer's tile can request the commodity. Otherwise it scans deposits of the same commodity
    /// that share a region with the producer and keeps the one with the shortest path. pathLength
    /// is that path's node count, or 0 when no deposit is found.
    /// </summary>
    private CommodityDeposit FindAvailableDeposit(CommodityProducer producer, out int pathLength)
    {
        pathLength = 0;

        if (Player.Instance.Matter >= Player.Instance.MatterCap)
            return null;
        
        if (!TileRegionsCanRequestCommodity(producer.Building.Tile, producer.Commodity))
            return null;

        CommodityDeposit closestDeposit = null;
        int shortestDistance = int.MaxValue;

        for (int i = 0; i < _commodityDeposits.Count; ++i)
        {
            if (_commodityDeposits[i].Commodity != producer.Commodity)
                continue;

            // Skips a deposit whose hex distance already exceeds the best path length found,
            // without calling GetPath.
            if (_commodityDeposits[i].Building.Tile.Coordinate.DistanceTo(producer.Building.Tile.Coordinate) > shortestDistance)
                continue;

            if (!TilesShareARegion(_commodityDeposits[i].Building.Tile, producer.Building.Tile))
                continue;

            List<HexCoordinate> path = Pathfinder.Instance.GetPath(_commodityDeposits[i].Building.Tile.Coordinate, producer.Building.Tile.Coordinate);

            if (path != null)
            {
                // Equal path lengths are settled by a coin toss, so the later of two tied deposits
                // wins half the time.
                if (path.Count < shortestDistance || (path.Count == shortestDistance && RandomUtils.CoinToss()))
                {
                    pathLength = path.Count;
                    shortestDistance = path.Count;
                    closestDeposit = _commodityDeposits[i];
                }
            }
        }

        return closestDeposit;
    }

    /// <summary>
    /// Mirrors FindAvailableDeposit over _waitingProducers, gated by whether the requester's
    /// regions can produce the commodity; there is no Matter check here.
    /// </summary>
    private CommodityProducer FindAvailableCommodity(CommodityRequester requester, out int pathLength)
    {
        pathLength = 0;

        if (!TileRegionsCanProduceCommodity(requester.Building.Tile, requester.Commodity))
            return null;

        CommodityProducer closestProducer = null;
        int shortestDistance = int.MaxValue;

        for (int i = 0; i < _waitingProducers.Count; ++i)
        {
            if (_waitingProducers[i].Commodity != requester.Commodity)
                continue;

            if (_waitingProducers[i].Building.Tile.Coordinate.DistanceTo(requester.Building.Tile.Coordinate) > shortestDistance)
                continue;
            
            if (!TilesShareARegion(_waitingProducers[i].Building.Tile, requester.Building.Tile))
                continue;

            List<HexCoordinate> path = Pathfinder.Instance.GetPath(_waitingProducers[i].Building.Tile.Coordinate, requester.Building.Tile.Coordinate);

            if (path != null)
            {
                if (path.Count < shortestDistance || (path.Count == shortestDistance && RandomUtils.CoinToss()))
                {
                    pathLength = path.Count;
                    shortestDistance = path.Count;
                    closestProducer = _waitingProducers[i];
                }
            }
        }

        return closestProducer;
    }

    /// <summary>
    /// Scores each free worker by the path from its home to the producer plus the path from its
    /// home to the requester; paths of 3 and 4 give a score of 7. Only the home and producer tiles
    /// must share a region, and both paths must exist.
    /// </summary>
    private Worker FindAvailableWorker(CommodityProducer producer, CommodityRequester requester, out int pathLength)
    {
        pathLength = 0;

        Worker closestWorker = null;
        int shortestDistance = int.MaxValue;

        for (int i = 0; i < _unassignedAvailableWorkers.Count; ++i)
        {
            // Prunes by comparing the sum of the two hex distances against the best summed path so
            // far.
            if (_unassignedAvailableWorkers[i].Home.Building.Tile.Coordinate.DistanceTo(producer.Building.Tile.Coordinate) + _unassignedAvailableWorkers[i].Home.Building.Tile.Coordinate.DistanceTo(requester.Building.Tile.Coordinate) > shortestDistance)
                continue;

            if (!TilesShareARegion(_unassignedAvailableWorkers[i].Home.Building.Tile, producer.Building.Tile))
                continue;

            List<HexCoordinate> fromHomeToCommodityPath = Pathfinder.Instance.GetPath(_unassignedAvailableWorkers[i].Home.Building.Tile.Coordinate, producer.Building.Tile.Coordinate);
            List<HexCoordinate> fromHomeToRequesterPath = Pathfinder.Instance.GetPath(_unassignedAvailableWorkers[i].Home.Building.Tile.Coordinate, requester.Building.Tile.Coordinate);

            if (fromHomeToCommodityPath != null && fromHomeToRequesterPath != null)
            {
                if (fromHomeToCommodityPath.Count + fromHomeToRequesterPath.Count < shortestDistance || (fromHomeToCommodityPath.Count + fromHomeToRequesterPath.Count == shortestDistance && RandomUtils.CoinToss()))
                {
                    pathLength = fromHomeToCommodityPath.Count + fromHomeToRequesterPath.Count;
                    shortestDistance = fromHomeToCommodityPath.Count + fromHomeToRequesterPath.Count;
                    closestWorker = _unassignedAvailableWorkers[i];
                }
            }
        }

        return closestWorker;
    }

    /// <summary>
    /// Linear search of pending requests, then assigned ones, for a request whose Requester equals
    /// the consumer.
    /// </summary>
    public bool RequestExists(CommodityConsumer consumer)
    {
        for (int i = 0; i < _unassignedRequests.Count; ++i)
        {
            if (_unassignedRequests[i].Requester == consumer)
                return true;
        }

        for (int i = 0; i < _assignedRequests.Count; ++i)
        {
            if (_assignedRequests[i].Requester == consumer)
                return true;
        }

        return false;
    }

    private bool TileRegionsCanProduceCommodity(Tile tile, Commodity commodity)
    {
        for (int i = 0; i < tile.NumConnectedRegions; ++i)
        {
            if (tile.ConnectedRegions[i].CanProduceCommodity(commodity))
                return true;
        }
        return false;
    }

    private bool TileRegionsCanRequestCommodity(Tile tile, Commodity commodity)
    {
        for (int i = 0; i < tile.NumConnectedRegions; ++i)
        {
            if (tile.ConnectedRegions[i].CanRequestCommodity(commodity))
                return true;
        }
        return false;
    }

    /// <summary>
    /// True when the two tiles have any connected region in common; it compares every pair, so the
    /// cost is the product of their region counts.
    /// </summary>
    private bool TilesShareARegion(Tile tileA, Tile tileB)
    {
        for (int i = 0; i < tileA.NumConnectedRegions; ++i)
        {
            for (int j = 0; j < tileB.NumConnectedRegions; ++j)
            {
                if (tileA.ConnectedRegions[i] == tileB.ConnectedRegions[j])
                    return true;
            }
        }

        return false;
    }

    public bool AnyAssignedRequests()
    {
        return _assignedRequests.Count > 0;
    }

    /// <summary>
    /// Mean Distance over assigned requests; with none assigned, the sum and the count are both 0
    /// and the float division gives NaN.
    /// </summary>
    public float GetAverageRequestDistance()
    {
        float sum = 0.0f;

        for (int i = 0; i < _assignedRequests.Count; ++i)
        {
            sum += _assignedRequests[i].Distance;
        }

        return sum / _assignedRequests.Count;
    }

    /// <summary>
    /// Editor context-menu action that logs every assigned request and then every pending one, or
    /// NO REQUESTS when both lists are empty.
    /// </summary>
    [ContextMenu("Print Requests")]
    private void PrintRequests()
    {
        if (_assignedRequests.Count + _unassignedRequests.Count == 0)
        {
            Debug.Log("NO REQUESTS");
        }

        for (int i = 0; i < _assignedRequests.Count; ++i)
        {
            Debug.Log(_assignedRequests[i]);
        }

        for (int i = 0; i < _unassignedRequests.Count; ++i)
        {
            Debug.Log(_unassignedRequests[i]);
        }
    }

    /// <summary>
    /// Orders requests by the requesting consumer's AmountRemaining. Both Requesters must be
    /// CommodityConsumer: otherwise the as-cast gives null and reading AmountRemaining throws.
    /// </summary>
    public class RequestComparer : IComparer<CommodityRequest>
    {
        public int Compare(CommodityRequest x, CommodityRequest y)
        {
            return (x.Requester as CommodityConsumer).AmountRemaining.CompareTo((y.Requester as CommodityConsumer).AmountRemaining);
        }
    }
}
