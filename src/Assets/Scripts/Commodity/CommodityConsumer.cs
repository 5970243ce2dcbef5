/*
 * Drains a building's stock of one commodity over time and asks the WorkerManager for a delivery
 * when the stock runs low. Each frame, Update derives productivity and consumption from the
 * building's modifiers, drains the stock, and opens a request once the stock is below half.
 * FulfillRequest then refills the stock to full. The component also makes building productivity
 * depend on having stock, and it feeds supply stats, wait times and a waiting icon to the UI.
 */
using UnityEngine;

public class CommodityConsumer : CommodityRequester, IProductivityModifier, IShowsInfoPanelStat, ICapability
{
    [SerializeField] float _consumptionTime = 60f;

	/// <summary>
	/// Stock fraction from 0 to 1; each delivery sets it to exactly 1.
	/// </summary>
	[SaveField] float _currentCommodityAmount;
	[SaveField] CommodityRequest _request;

	float _currentProductivity;
	float _currentConsumption;

	float _lastWaitTime;
	float _currentWaitTime;

	public float AmountRemaining { get { return _currentCommodityAmount; } }
	public bool IsCurrentlyConsuming { get { return _currentProductivity > 0f && _currentConsumption > 0f; } }
	/// <summary>
	/// The larger of the last completed wait and the wait in progress, so a long current wait shows
	/// up before it ends.
	/// </summary>
	public float WaitTime { get { return Mathf.Max(_lastWaitTime, _currentWaitTime); } }

	public override void FulfillRequest(CommodityRequest request)
	{
		RecieveCommodity();
		_request = null;

		_lastWaitTime = _currentWaitTime;
		_currentWaitTime = 0f;
	}
	public void RecieveCommodity()
	{
		_currentCommodityAmount = 1f;

        Sound.Play(13, 0f, "AudioSound");
	}
	
	public float ModifyProductivity(float inputProductivity)
	{
		return _currentCommodityAmount > 0f ? inputProductivity : 0f;
	}

	void Update()
	{
		_currentProductivity = 1f;
		for (int i = 0; i < _building.ProductivityModifiers.Length; i++)
		{
			_currentProductivity = _building.ProductivityModifiers[i].ModifyProductivity(_currentProductivity);
		}

		_currentConsumption = 1f;
		for (int i = 0; i < _building.ConsumptionModifiers.Length; i++)
		{
			_currentConsumption = _building.ConsumptionModifiers[i].ModifyConsumption(_currentConsumption);
		}

		if (_building.Tile.HasService(Service.Refrigeration))
		{
			_currentConsumption = _currentConsumption * ServiceManager.Instance.ConsumptionServiceMultiplier;
		}

		if (_currentProductivity > 0f)
		{
			// The stock drains by the current consumption divided by _consumptionTime each second.
			// At consumption 1 and 60 s, a full stock empties in 60 s; if the refrigeration
			// multiplier were 0.5, it would last 120 s.
			_currentCommodityAmount = Mathf.Max(0f, _currentCommodityAmount - (_currentConsumption / _consumptionTime) * Time.deltaTime);
		}
		// At most one open request at a time. It is raised as soon as the stock falls below half,
		// so a delivery can arrive before the stock is empty.
		if (_request == null && _currentCommodityAmount < 0.5f)
		{
			_request = WorkerManager.Instance.RequestCommodity(this);
		}

		if (_request != null)
		{
			_currentWaitTime += Time.deltaTime;
		}
	}

	public override void OnRequestCancelled(CommodityRequest request)
	{
		// A cancelled request is replaced immediately, so the consumer keeps waiting for a
		// delivery.
		_request = WorkerManager.Instance.RequestCommodity(this);
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (Game.Exists && _request != null)
		{
			_request.OnConsumerDestroyed();
		}
	}

	public bool ShouldShowInfoPanelStat()
	{
		return true;
	}

	public InfoPanelStat GetInfoPanelStat()
	{
		return new InfoPanelStat(NameManager.Instance.GetCommodityName(_commodity) + " supply", _currentCommodityAmount.ToString("P0"), _currentCommodityAmount);
	}

	public override bool ShouldShowStatusIcon()
	{
		return base.ShouldShowStatusIcon() || _currentCommodityAmount <= 0f;
	}

	public override BuildingStatusIcon GetStatusIcon()
	{
		if (base.ShouldShowStatusIcon())
		{
			return base.GetStatusIcon();
		}
		return new BuildingStatusIcon(IconManager.Instance.GetCommoditySprite(_commodity), "Waiting for delivery of " + NameManager.Instance.GetCommodityName(_commodity));
	}

    public ObjectCapability GetCapability()
    {
        return new ConsumeCapability("Consumes", IconManager.Instance.GetCommoditySprite(_commodity), NameManager.Instance.GetCommodityName(_commodity));
    }
}
