/*
 * Gives a building one resident worker. The worker is spawned in Awake for new buildings, or set
 * through RegisterWorker when a load restores it. Each frame it records whether the home's
 * productivity modifiers leave any satisfaction. It raises population-change events on creation
 * and destruction, and destroys the worker along with the home.
 */
using UnityEngine;

public class WorkerHome : BuildingComponent, ICapability, IShowsInfoPanelStat
{
    [SerializeField]
    private GameObject _workerPrefab;

    [SaveField]
    private Worker _worker;

    private bool _isSatisfied;
    public bool IsSatisfied => _isSatisfied;
    /// <summary>
    /// Reads _worker directly, so it needs a worker to have been spawned or registered first.
    /// </summary>
    public WorkerState WorkerState => _worker.State;

    public override void Awake()
    {
        base.Awake();
        
        // During scene loading no worker is spawned. The saved worker is expected to be attached
        // through RegisterWorker instead, which avoids spawning a duplicate.
        if (!SceneLoader.Instance.IsCurrentlyLoading)
        {
            _worker = Instantiate(_workerPrefab, transform.position, Quaternion.identity).GetComponent<Worker>();
            // Copies the prefab name so the instance does not carry Unity's "(Clone)" suffix.
            _worker.gameObject.name = _workerPrefab.name;
            _worker.SetHome(this);
        }

        WorldManager.Instance.TriggerWorldEvent(WorldEvent.PopulationChange);
    }

    public void RegisterWorker(Worker worker)
    {
        _worker = worker;
    }

    private void Update()
    {
        float satisfaction = 1;
        for (int i = 0; i < _building.ProductivityModifiers.Length; i++)
        {
            satisfaction = _building.ProductivityModifiers[i].ModifyProductivity(satisfaction);
        }

        // Any positive result counts as satisfied, so a partially satisfied home, for example at
        // 0.3, still counts.
        _isSatisfied = satisfaction > 0;
    }

    private void OnDestroy()
    {
        if (Game.Exists)
        {
            WorldManager.Instance.TriggerWorldEvent(WorldEvent.PopulationChange);
            // The worker is a separate scene object, so it must be destroyed explicitly or it
            // would outlive its home.
            Destroy(_worker.gameObject);
        }
    }

    public ObjectCapability GetCapability()
    {
        return new ObjectCapability($"Houses {_workerPrefab.name}");
    }

    public bool ShouldShowInfoPanelStat()
    {
        return true;
    }

    public InfoPanelStat GetInfoPanelStat()
    {
        switch (_worker.State)
        {
            case WorkerState.AtHome:
                // An idle worker is shown in red when the home is not satisfied.
                return IsSatisfied ? new InfoPanelStat("Worker", "Waiting for job") : new InfoPanelStat("Worker", "Waiting for fruit", Color.red);
            case WorkerState.FetchingCommodity:
                return new InfoPanelStat("Worker", $"Fetching {_worker.CurrentJob.Producer.Commodity}");
            case WorkerState.DeliveringCommodity:
                return new InfoPanelStat("Worker", $"Delivering {_worker.CurrentJob.Producer.Commodity}");
            case WorkerState.ReturningHome:
                return new InfoPanelStat("Worker", "Returning home");
            default:
                return new InfoPanelStat("Worker", "BROKEN AF");
        }
    }
}
