/*
 * Produces one unit of a commodity at a time and holds it until a worker collects it. Update
 * recomputes the production rate from global bonuses, the building's productivity modifiers and
 * any fertilizer service, then counts the remaining time down. When a cycle completes, listeners
 * are told and the unit is registered with the WorkerManager; RemoveCommodity clears the unit so
 * the next cycle can start. While it holds a unit, the component reports zero consumption as a
 * consumption modifier and tracks how long pickup takes.
 */
using UnityEngine;

public class CommodityProducer : BuildingComponent, IShowsInfoPanelStats, IConsumptionModifier, ICommodityNetworkChangeListener, IShowsStatusIcon, ICapability
{
	[SerializeField] float _productionTime = 30f;
	[SerializeField] Commodity _commodityProduced;

	/// <summary>
	/// These fields are marked for saving, while the rate below is recomputed every frame.
	/// </summary>
	[SaveField] bool _hasCommodity;
	[SaveField] float _productionTimeRemaining;

    float _currentProductionRate;

	IProductionListener[] _productionListeners;
	
	float _lastPickupWaitTime;
	float _currentPickupWaitTime;

	public Commodity Commodity { get { return _commodityProduced; } }

	public bool HasCommodity { get { return _hasCommodity; } }
	public bool CanProduce { get { return _currentProductionRate > 0f && !_hasCommodity; } }
	public bool HasProductionTimeRemaining { get { return _productionTimeRemaining > 0f; } }
	public bool IsProducing { get { return _productionTimeRemaining > 0f && _currentProductionRate > 0f && !_hasCommodity; } }
	public float ProductionRate { get { return _currentProductionRate; } }
	/// <summary>
	/// Cycle length at the current rate: a 30 s cycle at rate 1.5 gives 20 s.
	/// </summary>
	public float ProductionTime { get { return _productionTime / _currentProductionRate; } }
	public float PickupWaitTime { get { return Mathf.Max(_lastPickupWaitTime, _currentPickupWaitTime); } }
    /// <summary>
    /// Reads 0 at the start of a cycle and 1 once the time is used up; it also reads 1 between
    /// cycles, when no time remains.
    /// </summary>
    public float ProductionProgress { get { return 1f - (_productionTimeRemaining / _productionTime); } }
    public float FullProductionTime { get { return _productionTime; } }

	public override void Awake()
	{
		base.Awake();

		_productionListeners = GetComponentsInChildren<IProductionListener>();
		WorldManager.Instance.TriggerWorldEvent(WorldEvent.CommodityNetworkChange);
	}

	void Update()
	{
		// The base rate is 1 plus additive bonuses, such as 1 + 0.2 + 0.3 = 1.5, before each
		// productivity modifier applies in turn.
		_currentProductionRate = 1f + Player.Instance.GetGlobalBonus(GlobalBonus.ProductionTime) + Player.Instance.GetCommodityProductionBonus(_commodityProduced);
		for (int i = 0; i < _building.ProductivityModifiers.Length; i++)
		{
            _currentProductionRate = _building.ProductivityModifiers[i].ModifyProductivity(_currentProductionRate);
        }

		if (_building.Tile.HasService(Service.Fertilizer))
        {
			_currentProductionRate = _currentProductionRate * ServiceManager.Instance.ProductivityServiceMultiplier;
        }

		// One frame starts a cycle and later frames count it down. Time is scaled by the rate, so
		// at rate 2 a 30 s cycle takes 15 s.
		if (CanProduce)
        {
            if (HasProductionTimeRemaining)
            {
                _productionTimeRemaining -= Time.deltaTime * _currentProductionRate;
                if (_productionTimeRemaining <= 0f)
                {
                    // Any overshoot below zero is dropped, because CompleteProduction resets the
                    // time to zero.
                    CompleteProduction();
                }
            }
            else
            {
                StartProduction();
            }
        }

		// Pickup wait builds up only while a finished unit sits uncollected.
		if (_hasCommodity)
		{
			_currentPickupWaitTime += Time.deltaTime;
		}
	}

	void StartProduction()
	{
		_productionTimeRemaining = _productionTime;

		for (int i = 0; i < _productionListeners.Length; i++)
		{
			_productionListeners[i].OnProductionStarted(_commodityProduced);
		}
	}

	void CompleteProduction()
	{
		_productionTimeRemaining = 0f;
		_hasCommodity = true;
		
		for (int i = 0; i < _productionListeners.Length; i++)
		{
			_productionListeners[i].OnProductionCompleted(_commodityProduced);
		}

		// add to worker manager
		WorkerManager.Instance.RegisterAvailableCommodity(this);

        Sound.Play(14, 0f, "AudioSound");
	}

	public void RemoveCommodity()
	{
		_hasCommodity = false;

		// The completed wait is kept so that PickupWaitTime reports it until a new wait grows
		// larger.
		_lastPickupWaitTime = _currentPickupWaitTime;
		_currentPickupWaitTime = 0f;

        Sound.Play(12, 0f, "AudioSound");
	}

	void OnDestroy()
	{
		if (Game.Exists)
		{
			WorkerManager.Instance.TryDeregisterAvailableCommodity(this);
			WorldManager.Instance.TriggerWorldEvent(WorldEvent.CommodityNetworkChange);
		}
	}

	public InfoPanelStat[] GetInfoPanelStats()
	{
		var production = new InfoPanelStat("Production", ProductionProgress.ToString("P0"));
		InfoPanelStat productionTime;
		// Avoids dividing by a zero or negligible rate.
		if(_currentProductionRate < Mathf.Epsilon)
		{
			productionTime = new InfoPanelStat("Not Producing");
		} else {
			productionTime = new InfoPanelStat("Production Time", (_productionTime / _currentProductionRate).ToString("F0") + "s");
		}
		return new InfoPanelStat[] { productionTime, production };
    }

	/// <summary>
	/// Code that applies the building's consumption modifiers gets 0 while an uncollected unit is
	/// held, so consumption stops until pickup.
	/// </summary>
	public float ModifyConsumption(float inputConsumption)
	{
		if(HasCommodity)
		{
			return 0f;
		}
		return inputConsumption;
	}

	public void OnCommodityNetworkChange()
	{
		for (int i = 0; i < _building.Tile.NumConnectedRegions; i++)
		{
			_building.Tile.ConnectedRegions[i].ConnectCommodityProducer(this);
		}
	}

	public bool ShouldShowStatusIcon()
	{
		// The icon appears only for an uncollected unit, and only when no connected region can
		// request this commodity.
		if(!_hasCommodity)
			return false;
		for (int i = 0; i < _building.Tile.NumConnectedRegions; i++)
		{
			if (_building.Tile.ConnectedRegions[i].CanRequestCommodity(_commodityProduced))
				return false;
		}
		return true;
	}

	public BuildingStatusIcon GetStatusIcon()
	{
		return new BuildingStatusIcon(IconManager.Instance.ConsumerIconSprite, "Not connected to anything that needs " + NameManager.Instance.GetCommodityName(_commodityProduced));
	}

    public ObjectCapability GetCapability()
    {
        return new ProduceCapability("Produces", IconManager.Instance.GetCommoditySprite(_commodityProduced), NameManager.Instance.GetCommodityName(_commodityProduced));
    }
}
