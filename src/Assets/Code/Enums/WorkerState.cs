/// <summary>
/// Stages of a worker's trip, with AtHome as the default value.
/// </summary>
public enum WorkerState
{
	AtHome,
	FetchingCommodity,
	DeliveringCommodity,
	ReturningHome
}
