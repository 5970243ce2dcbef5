/*
 * Samples economy statistics for every commodity once per second and serves them to callers
 * through GetCommodityOverviewData. A coroutine started in Start reads the average request
 * distance from WorkerManager, then producer and consumer components from BuildingManager, and
 * rebuilds per-commodity arrays indexed by the Commodity enum cast to int. Travel distances are
 * not sampled here: other code pushes them through AddCommodityDistanceSample into per-commodity
 * rolling stacks. Those stacks are created in Start, so Start must run before either
 * AddCommodityDistanceSample or GetCommodityOverviewData is called.
 */
using UnityEngine;
using System.Collections;

public class KingdomHistoryManager : SingletonBehaviour<KingdomHistoryManager>
{
	/// <summary>
	/// Capacity of the request-distance stack; at most one sample is pushed per one-second tick.
	/// </summary>
	private const int NUM_DISTANCE_SAMPLES = 120;
	private const int NUM_AVG_COMMODITY_TRAVEL_SAMPLES = 50;

	/// <summary>
	/// Holds only samples from ticks in which some request was assigned.
	/// </summary>
	private RollingStack<float> _commodityRequestDistanceStack = new RollingStack<float>(NUM_DISTANCE_SAMPLES);
	/// <summary>
	/// Each per-commodity array is sized by the enum count and indexed by (int)Commodity; the
	/// producer and consumer arrays are overwritten on every tick.
	/// </summary>
	private int[] _numProducers = new int[EnumUtils.GetCount<Commodity>()];
	private int[] _numConsumers = new int[EnumUtils.GetCount<Commodity>()];
	private float[] _avgProductionTimes = new float[EnumUtils.GetCount<Commodity>()];
	private float[] _avgConsumerWaitTimes = new float[EnumUtils.GetCount<Commodity>()];
	private float[] _avgWorkerWaitTime = new float[EnumUtils.GetCount<Commodity>()];
	/// <summary>
	/// Entries stay null until Start fills them.
	/// </summary>
	private RollingStack<float>[] _avgTravelDistance = new RollingStack<float>[EnumUtils.GetCount<Commodity>()];
	private float[] _avgProducerUptime = new float[EnumUtils.GetCount<Commodity>()];
	private float[] _avgConsumerUptime = new float[EnumUtils.GetCount<Commodity>()];

	private void Start()
	{
		for (int i = 0; i < EnumUtils.GetCount<Commodity>(); i++)
		{
			_avgTravelDistance[i] = new RollingStack<float>(NUM_AVG_COMMODITY_TRAVEL_SAMPLES);
		}

		StartCoroutine(SampleRoutine());
	}

	private IEnumerator SampleRoutine()
	{
		// Random.value is in [0, 1], so the first sample comes after a random fraction of a
		// second, then every second.
		yield return new WaitForSeconds(Random.value);

		while (true)
		{
			SampleRequestDistance();
			SampleProducerStats();
			SampleConsumerStats();

			yield return new WaitForSeconds(1);
		}
	}

	private void SampleRequestDistance()
	{
		// Ticks with no assigned requests add nothing, so idle periods do not pull the average
		// toward an empty value.
		if (SingletonBehaviour<WorkerManager>.Instance.AnyAssignedRequests())
		{
			_commodityRequestDistanceStack.Push(SingletonBehaviour<WorkerManager>.Instance.GetAverageRequestDistance());
		}
	}

	private void SampleProducerStats()
	{
		// Accumulators are reset on each tick, so the results describe the producers that exist
		// now, not running totals.
		for (int i = 0; i < EnumUtils.GetCount<Commodity>(); i++)
		{
			_avgProductionTimes[i] = 0;
			_avgWorkerWaitTime[i] = 0;
			_numProducers[i] = 0;
			_avgProducerUptime[i] = 0;
		}

		CommodityProducer[] commodityProducers = SingletonBehaviour<BuildingManager>.Instance.GetBuildingComponents<CommodityProducer>();

		int[] numPoductionsPerCommodity = new int[EnumUtils.GetCount<Commodity>()];
		int[] numCommoditiesWaitingtOnWorkers = new int[EnumUtils.GetCount<Commodity>()];
		int[] numProducersPerCommodity = new int[EnumUtils.GetCount<Commodity>()];

		for (int i = 0; i < commodityProducers.Length; i++)
		{
			// Production time is averaged only over producers with a positive rate; for example,
			// producers with times 4 and 6 plus one idle producer give 5.
			if (commodityProducers[i].ProductionRate > 0)
			{
				numPoductionsPerCommodity[(int)commodityProducers[i].Commodity]++;
				_avgProductionTimes[(int)commodityProducers[i].Commodity] += commodityProducers[i].ProductionTime;
			}

			// Worker wait is averaged only over producers that are currently waiting for pickup.
			if (commodityProducers[i].PickupWaitTime > 0)
			{
				numCommoditiesWaitingtOnWorkers[(int)commodityProducers[i].Commodity]++;
				_avgWorkerWaitTime[(int)commodityProducers[i].Commodity] += commodityProducers[i].PickupWaitTime;
			}

			// Uptime is averaged over every producer of the commodity, idle ones included.
			numProducersPerCommodity[(int)commodityProducers[i].Commodity]++;
			_avgProducerUptime[(int)commodityProducers[i].Commodity] += commodityProducers[i].Building.History.GetAverageProduction();
			_numProducers[(int)commodityProducers[i].Commodity]++;
		}

		for (int i = 0; i < EnumUtils.GetCount<Commodity>(); i++)
		{
			// A zero count gives 0 instead of a division by zero.
			if (numPoductionsPerCommodity[i] > 0)
			{
				_avgProductionTimes[i] /= numPoductionsPerCommodity[i];
			}
			else
			{
				_avgProductionTimes[i] = 0;
			}

			if (numCommoditiesWaitingtOnWorkers[i] > 0)
			{
				_avgWorkerWaitTime[i] /= numCommoditiesWaitingtOnWorkers[i];
			}
			else
			{
				_avgWorkerWaitTime[i] = 0;
			}

			if (numProducersPerCommodity[i] > 0)
			{
				_avgProducerUptime[i] /= numProducersPerCommodity[i];
			}
			else
			{
				_avgProducerUptime[i] = 0;
			}
		}
	}

	private void SampleConsumerStats()
	{
		for (int i = 0; i < EnumUtils.GetCount<Commodity>(); i++)
		{
			_numConsumers[i] = 0;
			_avgConsumerWaitTimes[i] = 0;
			_avgConsumerUptime[i] = 0;
		}

		CommodityConsumer[] commodityConsumers = SingletonBehaviour<BuildingManager>.Instance.GetBuildingComponents<CommodityConsumer>();

		int[] numWaitingConsumersPerCommodity = new int[EnumUtils.GetCount<Commodity>()];
		int[] numConsumersPerCommodity = new int[EnumUtils.GetCount<Commodity>()];

		for (int i = 0; i < commodityConsumers.Length; i++)
		{
			// Consumer wait is averaged over waiting consumers only, while uptime below is
			// averaged over all consumers.
			if (commodityConsumers[i].WaitTime > 0)
			{
				numWaitingConsumersPerCommodity[(int)commodityConsumers[i].Commodity]++;
				_avgConsumerWaitTimes[(int)commodityConsumers[i].Commodity] += commodityConsumers[i].WaitTime;
			}

			numConsumersPerCommodity[(int)commodityConsumers[i].Commodity]++;
			// Consumption history is read for this consumer's own commodity.
			_avgConsumerUptime[(int)commodityConsumers[i].Commodity] += commodityConsumers[i].Building.History.GetAverageConsumption(commodityConsumers[i].Commodity);
			_numConsumers[(int)commodityConsumers[i].Commodity]++;
		}

		for (int i = 0; i < EnumUtils.GetCount<Commodity>(); i++)
		{
			if (numWaitingConsumersPerCommodity[i] > 0)
			{
				_avgConsumerWaitTimes[i] /= numWaitingConsumersPerCommodity[i];
			}
			else
			{
				_avgConsumerWaitTimes[i] = 0;
			}

			if (numConsumersPerCommodity[i] > 0)
			{
				_avgConsumerUptime[i] /= numConsumersPerCommodity[i];
			}
			else
			{
				_avgConsumerUptime[i] = 0;
			}
		}
	}

	/// <summary>
	/// Mean of the stored samples, for example 3, 5 and 10 give 6; with no samples, the float
	/// division is 0/0 and gives NaN.
	/// </summary>
	public float GetAverageRequestDistance()
	{
		float averageRequestDistance = 0;
		for (int i = 0; i < _commodityRequestDistanceStack.Count; i++)
		{
			averageRequestDistance += _commodityRequestDistanceStack[i];
		}

		return averageRequestDistance / _commodityRequestDistanceStack.Count;
	}

	public void AddCommodityDistanceSample(Commodity commodity, int distance)
	{
		// The int distance is stored as a float sample.
		_avgTravelDistance[(int)commodity].Push(distance);
	}

	/// <summary>
	/// Copies the last tick's figures and computes the travel-distance mean at call time, which is
	/// NaN when that commodity has no samples.
	/// </summary>
	public CommodityOverviewData GetCommodityOverviewData(Commodity commodity)
	{
		CommodityOverviewData commodityOverviewData = new CommodityOverviewData();

		commodityOverviewData._numProducers = _numProducers[(int)commodity];
		commodityOverviewData._numConsumers = _numConsumers[(int)commodity];

		commodityOverviewData._avgProductionTime = _avgProductionTimes[(int)commodity];

		commodityOverviewData._avgConsumerWaitTime = _avgConsumerWaitTimes[(int)commodity];
		commodityOverviewData._avgWaitingforWorkerTime = _avgWorkerWaitTime[(int)commodity];
		
		for (int i = 0; i < _avgTravelDistance[(int)commodity].Count; i++)
		{
			commodityOverviewData._avgTravelDistance += _avgTravelDistance[(int)commodity][i];
		}

		commodityOverviewData._avgTravelDistance /= _avgTravelDistance[(int)commodity].Count;

		commodityOverviewData._avgPercentProducerUptime = _avgProducerUptime[(int)commodity];
		commodityOverviewData._avgPercentConsumerUptime = _avgConsumerUptime[(int)commodity];

		return commodityOverviewData;
	}
}
