/*
 * Signals a commodity-network change when the building appears and again when it is destroyed, as
 * long as the game still exists. The component is excluded from saving.
 */
using UnityEngine;

public class Traversable : BuildingComponent, INonSavable
{
    private void Start()
    {
        WorldManager.Instance.TriggerWorldEvent(WorldEvent.CommodityNetworkChange);
    }

    private void OnDestroy()
    {
        if (Game.Exists)
        {
            WorldManager.Instance.TriggerWorldEvent(WorldEvent.CommodityNetworkChange);
        }
    }
}
