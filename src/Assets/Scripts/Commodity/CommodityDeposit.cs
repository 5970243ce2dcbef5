/*
 * Turns delivered commodity bundles into matter for the player. It registers with the
 * WorkerManager on Awake and deregisters on destroy while the game exists. Each fulfilled request
 * grants the bundle value plus the floored global matter-gain bonus. Cancelled requests need no
 * action.
 */
using UnityEngine;

public class CommodityDeposit : CommodityRequester, ICapability, IMultiCapability
{
	[SerializeField, NotNegative] int _bundleValue = 10;

	public override void Awake()
	{
		base.Awake();
		WorkerManager.Instance.RegisterCommodityDeposit(this);
	}

	public override void FulfillRequest(CommodityRequest request)
	{
		// The bonus is floored before it is added: a bundle value of 10 and a bonus of 2.7 give
		// 12.
		int actualGain = _bundleValue + Mathf.FloorToInt(Player.Instance.GetGlobalBonus(GlobalBonus.MatterGain)); 
		UIManager.Instance.ShowFloatingText("+" + actualGain + " " + Symbols.Matter, transform.position);
		Player.Instance.GainMatter(actualGain);

        Sound.Play(13, 0f, "AudioSound");
	}

	public override void OnRequestCancelled(CommodityRequest request)
	{
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		if (Game.Exists)
		{
			WorkerManager.Instance.DeregisterCommodityDeposit(this);
		}
	}

    public ObjectCapability[] GetCapabilities()
    {
        return new ConsumeCapability[] { new ConsumeCapability("Consumes excess", IconManager.Instance.GetCommoditySprite(_commodity), NameManager.Instance.GetCommodityName(_commodity)) };
    }

    public ObjectCapability GetCapability()
    {
        return new EarnsCapability("Earns", IconManager.Instance.MatterIconSprite, Symbols.Matter);
    }
}
