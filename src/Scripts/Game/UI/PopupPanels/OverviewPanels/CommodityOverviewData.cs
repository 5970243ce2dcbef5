/// <summary>
/// Holds two counts and six float averages as public fields, with no behaviour.
/// </summary>
public class CommodityOverviewData
{
	public int _numProducers;
	public int _numConsumers;
	public float _avgProductionTime;
	public float _avgConsumerWaitTime;
	public float _avgWaitingforWorkerTime;
	public float _avgTravelDistance;
	public float _avgPercentProducerUptime;
	public float _avgPercentConsumerUptime;
}
