/*
 * Keeps rolling once-per-second statistics on a building's efficiency, production, per-consumer
 * supply and request travel times, plus road heat counters that decay over time. Awake finds the
 * sibling producer, consumers and deposits. Start then launches a coroutine that, after a random
 * delay, samples every series each second. The Get and Has methods turn those samples into
 * averages and lookups for other code. The consumer sample stacks line up by index with the
 * _consumers array, so both must come from the same GetComponents call.
 */
using UnityEngine;
using System.Collections;

public class BuildingHistory : BuildingComponent, INonSavable
{
	/// <summary>
	/// These are the RollingStack capacities; at one sample per second, 180 samples span three
	/// minutes.
	/// </summary>
	const int NUM_EFFICIENCY_SAMPLES = 180;
	const int NUM_PRODUCTION_SAMPLES = 180;
	const int NUM_CONSUMPTION_SAMPLES = 180;
	const int NUM_REQUEST_DISTANCE_SAMPLES = 10;

	CommodityProducer _commodityProducer;
	CommodityConsumer[] _consumers;

	RollingStack<bool>[] _consumptionSamples;
	RollingStack<float> _efficiencySamples = new RollingStack<float>(NUM_EFFICIENCY_SAMPLES);
	RollingStack<float> _commodityRequestDistanceSamples = new RollingStack<float>(NUM_REQUEST_DISTANCE_SAMPLES);
	RollingStack<bool> _productionSamples = new RollingStack<bool>(NUM_PRODUCTION_SAMPLES);

	float _travelHeat;
	float[] _commodityHeats = new float[EnumUtils.GetCount<Commodity>()];

	/// <summary>
	/// Bit mask of the commodities that have a CommodityDeposit on this building; it is built once
	/// in Awake and read by HasDeposit.
	/// </summary>
	Commodity _commodityDepositMask = (Commodity)EnumMask.Nothing;

	public bool HasDistanceSamples { get { return _commodityRequestDistanceSamples.Count > 0; } }

	public override void Awake()
	{
		base.Awake();
		_commodityProducer = GetComponent<CommodityProducer>();
		_consumers = GetComponents<CommodityConsumer>();

		// One stack per consumer, at the same index as in _consumers, so GetAverageConsumption can
		// pair each consumer with its samples.
		_consumptionSamples = new RollingStack<bool>[_consumers.Length];
		for (int i = 0; i < _consumptionSamples.Length; i++)
		{
			_consumptionSamples[i] = new RollingStack<bool>(NUM_CONSUMPTION_SAMPLES);
		}

		var commodityDeposits = GetComponents<CommodityDeposit>();
		for (int i = 0; i < commodityDeposits.Length; i++)
		{
			EnumMask.SetFlagTrue(ref _commodityDepositMask, commodityDeposits[i].Commodity);
		}
		
	}

	void Start()
	{
		StartCoroutine(SampleRoutine());
	}

	IEnumerator SampleRoutine()
	{
		// A random start delay of up to one second spreads buildings' sampling apart instead of
		// having them all sample in the same frame.
		yield return new WaitForSeconds(Random.value);

		while (true)
		{
			SampleEfficiency();
			SampleProduction();
			SampleCommodityHeat();
			SampleTravelHeat();
			SampleConsumption();

			yield return new WaitForSeconds(1f);
		}
	}

	void SampleProduction()
	{
		// Sampling is skipped while a finished commodity waits for pickup, so time spent blocked
		// on collection does not lower the production average.
		if (_commodityProducer != null && !_commodityProducer.HasCommodity)
		{
			_productionSamples.Push(_commodityProducer.IsProducing);
		}
	}

	void SampleConsumption()
	{
		for (int i = 0; i < _consumers.Length; i++)
		{
			// An empty consumer records false. A supplied one records true only while it is
			// consuming, so supplied but idle periods add no sample.
			if (_consumers[i].AmountRemaining <= 0f)
			{
				_consumptionSamples[i].Push(false);
			}
			else if(_consumers[i].IsCurrentlyConsuming)
			{
				_consumptionSamples[i].Push(true);
			}
		}
	}

	const float HEAT_COOLDOWN = 0.01f;

	void SampleCommodityHeat()
	{
		// Only buildings whose exact type is Road cool down; subclasses of Road do not match this
		// check.
		if (_building.GetType() == typeof(Road))
		{
			for (int i = 0; i < _commodityHeats.Length; i++)
			{
				// Each sample lowers every heat by HEAT_COOLDOWN, floored at zero; for example, a
				// heat of 0.025 reaches 0 after three samples.
				_commodityHeats[i] = Mathf.Max(0f, _commodityHeats[i] - HEAT_COOLDOWN);
			}
		}
	}

	void SampleTravelHeat()
	{
		if (_building.GetType() == typeof(Road))
		{
			_travelHeat = Mathf.Max(0f, _travelHeat - HEAT_COOLDOWN);
		}
	}

	void SampleEfficiency()
	{
		// Efficiency starts at 1 and passes through every productivity modifier and then every
		// consumption modifier, so a single halving modifier gives 0.5.
		float efficiency = 1f;

		if (_building.ProductivityModifiers.Length > 0)
		{
			for (int i = 0; i < _building.ProductivityModifiers.Length; i++)
			{
				efficiency = _building.ProductivityModifiers[i].ModifyProductivity(efficiency);
			}
		}

		if (_building.ConsumptionModifiers.Length > 0)
		{
			for (int i = 0; i < _building.ConsumptionModifiers.Length; i++)
			{
				efficiency = _building.ConsumptionModifiers[i].ModifyConsumption(efficiency);
			}
		}

		_efficiencySamples.Push(efficiency);
	}

	public float GetCommodityHeat(Commodity commodity)
	{
		return _commodityHeats[(int)commodity];
	}

	public float GetTravelHeat()
	{
		return _travelHeat;
	}

	public void RecordTravelHeat()
	{
		_travelHeat++;
	}

	public void RecordCommodityHeat(Commodity commodity)
	{
		_commodityHeats[(int)commodity]++;
	}

	public void RecordDistanceSample(float distance, Worker worker)
	{
		// Stores travel time rather than distance: a distance of 10 at MoveSpeed 2 records 5.
		_commodityRequestDistanceSamples.Push(distance / worker.PathFollower.MoveSpeed);
	}


	public float GetAveragePathDistance()
	{
		float result = 0f;
		for (int i = 0; i < _commodityRequestDistanceSamples.Count; i++)
		{
			result += _commodityRequestDistanceSamples[i];
		}
		return result / _commodityRequestDistanceSamples.Count;
	}

	public float GetAverageEfficiency()
	{
		// Buildings without efficiency report a neutral 1, whatever samples exist.
		if (!_building.HasEfficiency)
		{
			return 1f;
		}

		float result = 0f;
		for (int i = 0; i < _efficiencySamples.Count; i++)
		{
			result += _efficiencySamples[i];
		}
		return result / Mathf.Max(1, _efficiencySamples.Count);
	}

	public float GetAverageProduction()
	{
		if (_commodityProducer != null)
		{
			float result = 0f;
			for (int i = 0; i < _productionSamples.Count; i++)
			{
				result += _productionSamples[i] ? 1 : 0;
			}
			// This is the fraction of samples that were producing: 45 true out of 180 gives 0.25.
			// Max(1, ...) keeps an empty window at 0.
			return result / Mathf.Max(1, _productionSamples.Count);
		}
		else
		{
			return 1f;
		}
	}

	public float GetAverageConsumption(Commodity commodity)
	{
		// Uses the first consumer of this commodity; a building with no such consumer reports a
		// neutral 1.
		for (int i = 0; i < _consumers.Length; i++)
		{
			if (_consumers[i].Commodity == commodity)
			{
				float result = 0f;
				for (int j = 0; j < _consumptionSamples[i].Count; j++)
				{
					result += _consumptionSamples[i][j] ? 1 : 0;
				}
				return result / Mathf.Max(1, _consumptionSamples[i].Count);
			}
		}

		return 1f;
	}

	public bool HasConsumption(Commodity commodity)
	{
		for (int i = 0; i < _consumers.Length; i++)
		{
			if (_consumers[i].Commodity == commodity)
			{
				return true;
			}
		}
		return false;
	}

	public bool HasProduction(Commodity commodity)
	{
		return _commodityProducer != null && _commodityProducer.Commodity == commodity;
	}

	public bool HasDeposit(Commodity commodity)
	{
		return EnumMask.IsFlagTrue(_commodityDepositMask, commodity);
	}
}
