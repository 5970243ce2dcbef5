/*
 * Every frame, counts worker homes by worker state and fills the worker overview texts. It also
 * shows the average request distance and worker demand as requests per worker.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkerOverviewPanelTab : MonoBehaviour {
    #region Variables

    [SerializeField] private Text _totalWorkerText;
    [SerializeField] private Text _workersWaitingForJobsText;
    [SerializeField] private Text _workersWaitingForFruiText;
    [SerializeField] private Text _WorkersFetchingCommoditiesText;
    [SerializeField] private Text _workersDeliveringCommoditiesText;
    [SerializeField] private Text _workersReturningHomeText;
    [SerializeField] private Text _averageJobDistanceText;
    [SerializeField] private Text _averageDowntimeText;
    [SerializeField] private Text _workerDemandText;

    #endregion

    #region Unity Functions

    private void Update()
    {
        WorkerHome[] workerHomes = SingletonBehaviour<BuildingManager>.Instance.GetBuildingComponents<WorkerHome> ();
        // The total is the number of WorkerHome buildings, while the demand below divides by
        // WorkerManager's TotalWorkerCount instead.
        _totalWorkerText.text = workerHomes.Length.ToString ();

        int workersWaitingForJob = 0;
        int workersDelayed = 0;
        int workersFetchingCommodity = 0;
        int workersDelivering = 0;
        int workersReturning = 0;

        for (int i = 0; i < workerHomes.Length; i++) {
            switch (workerHomes [i].WorkerState) {
                case WorkerState.AtHome:
                    // Workers at home split by IsSatisfied: satisfied ones are waiting for a job,
                    // others count as delayed and fill the Frui text. States not listed in the
                    // switch are not counted.
                    if (workerHomes [i].IsSatisfied) {
                        workersWaitingForJob++;
                    }
                    else {
                        workersDelayed++;
                    }
                    break;
                case WorkerState.FetchingCommodity:
                    workersFetchingCommodity++;
                    break;
                case WorkerState.DeliveringCommodity:
                    workersDelivering++;
                    break;
                case WorkerState.ReturningHome:
                    workersReturning++;
                    break;
            }
        }

        _workersWaitingForJobsText.text = workersWaitingForJob.ToString();
        _workersWaitingForFruiText.text = workersDelayed.ToString();
        _WorkersFetchingCommoditiesText.text = workersFetchingCommodity.ToString();
        _workersDeliveringCommoditiesText.text = workersDelivering.ToString();
        _workersReturningHomeText.text = workersReturning.ToString();
        // A NaN average shows as "0"; any other value uses default float formatting.
        _averageJobDistanceText.text = float.IsNaN(SingletonBehaviour<KingdomHistoryManager>.Instance.GetAverageRequestDistance()) ? "0" : SingletonBehaviour<KingdomHistoryManager>.Instance.GetAverageRequestDistance().ToString ();
        // Downtime always reads "0".
        _averageDowntimeText.text = "0";

		int totalWorkerCount = SingletonBehaviour<WorkerManager>.Instance.TotalWorkerCount;
		// Demand is requests divided by workers, e.g. 30 requests and 20 workers give 1.5, shown
		// as 150%; with zero workers it is 0, so there is no division by zero.
		float workerDemand = totalWorkerCount > 0 ? (float)SingletonBehaviour<WorkerManager>.Instance.NumTotalRequests / (float)totalWorkerCount : 0f;
		_workerDemandText.text = workerDemand.ToString("P0");
    }
    #endregion
}
