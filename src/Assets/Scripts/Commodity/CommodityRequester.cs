/*
 * Abstract base for components that take deliveries of one commodity. Awake, and OnDestroy while
 * the game exists, trigger a commodity-network change event. When that event arrives, the
 * component connects itself to every region connected to its tile. Subclasses decide what a
 * fulfilled or cancelled request does. The status icon warns when no connected region can produce
 * the commodity.
 */
using UnityEngine;

public abstract class CommodityRequester : BuildingComponent, ICommodityNetworkChangeListener, IShowsStatusIcon
{
	[SerializeField] protected Commodity _commodity;

	public Commodity Commodity { get { return _commodity; } }

	public override void Awake()
	{
		base.Awake();

		WorldManager.Instance.TriggerWorldEvent(WorldEvent.CommodityNetworkChange);
	}

	public virtual void OnDestroy()
	{
		base.Awake();
		if (Game.Exists)
		{
			WorldManager.Instance.TriggerWorldEvent(WorldEvent.CommodityNetworkChange);
		}
	}

	public void OnCommodityNetworkChange()
	{
		for (int i = 0; i < _building.Tile.NumConnectedRegions; i++)
		{
			_building.Tile.ConnectedRegions[i].ConnectCommodityRequester(this);
		}
	}

	public virtual bool ShouldShowStatusIcon()
	{
		// Capital buildings, and components without a building, never show the missing-producer
		// icon.
		if(_building == null || _building.GetType() == typeof(Capital))
			return false;
		for (int i = 0; i < _building.Tile.NumConnectedRegions; i++)
		{
			if (_building.Tile.ConnectedRegions[i].CanProduceCommodity(_commodity))
				return false;
		}
		return true;
	}

	public virtual BuildingStatusIcon GetStatusIcon()
	{
		return new BuildingStatusIcon(IconManager.Instance.ProducerIconSprite, "Not connected to anything that makes " + NameManager.Instance.GetCommodityName(_commodity));
	}

	public abstract void FulfillRequest(CommodityRequest request);
	public abstract void OnRequestCancelled(CommodityRequest request);
}
