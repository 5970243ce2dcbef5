/*
 * Collects world change events during a frame and delivers each at most once in LateUpdate to
 * listeners found on registered GameObjects. TriggerWorldEvent only sets a flag, so several
 * triggers of one event in a frame lead to a single call. RegisterWorldListener adds each
 * component's handler to the multicast delegate for its interface's event, and
 * DeregisterWorldListener removes them the same way. Before dispatch, LateUpdate recalculates tile
 * stability and regions when the relevant flags are set.
 */
using System;
using UnityEngine;

public class WorldManager : SingletonBehaviour<WorldManager>
{
    /// <summary>
    /// Both arrays are indexed by the WorldEvent value cast to int; a slot's delegate stays null
    /// until some listener registers for it.
    /// </summary>
    private Action[] _worldEventListeners = new Action[EnumUtils.GetCount<WorldEvent>()];
    private bool[] _worldEventHasHappened = new bool[EnumUtils.GetCount<WorldEvent>()];

    private void Start()
    {
        RegisterWorldListener(gameObject);
        RegisterWorldListener(UIManager.Instance.gameObject);

        // Marking every event as happened makes the first LateUpdate with a capital recalculate
        // stability and regions and notify every listener once.
        for (int i = 0; i < _worldEventHasHappened.Length; ++i)
            _worldEventHasHappened[i] = true;
    }

    private bool EventHasHappened(WorldEvent worldEvent)
    {
        return _worldEventHasHappened[(int)worldEvent];
    }

    public void TriggerWorldEvent(WorldEvent worldEvent)
    {
        _worldEventHasHappened[(int)worldEvent] = true;
    }

    public void RegisterWorldListener(GameObject go)
    {
        // A component that implements several interfaces is subscribed once per interface;
        // registering the same GameObject twice subscribes its handlers twice.
        ITileChangeListener[] tileListeners = go.GetComponents<ITileChangeListener>();
        for (int i = 0; i < tileListeners.Length; ++i)
        {
            _worldEventListeners[(int)WorldEvent.TileChange] += tileListeners[i].OnTileChange;
        }

        IBuildingChangeListener[] buildingListeners = go.GetComponents<IBuildingChangeListener>();
        for (int i = 0; i < buildingListeners.Length; ++i)
        {
            _worldEventListeners[(int)WorldEvent.BuildingChange] += buildingListeners[i].OnBuildingChange;
        }

        IServiceChangeListener[] serviceListeners = go.GetComponents<IServiceChangeListener>();
        for (int i = 0; i < serviceListeners.Length; ++i)
        {
            _worldEventListeners[(int)WorldEvent.ServiceChange] += serviceListeners[i].OnServiceChange;
        }

        IPopulationChangeListener[] personChangeListeners = go.GetComponents<IPopulationChangeListener>();
        for (int i = 0; i < personChangeListeners.Length; ++i)
        {
            _worldEventListeners[(int)WorldEvent.PopulationChange] += personChangeListeners[i].OnPopulationChange;
        }

        ICommodityNetworkChangeListener[] networkListeners = go.GetComponents<ICommodityNetworkChangeListener>();
        for (int i = 0; i < networkListeners.Length; ++i)
        {
            _worldEventListeners[(int)WorldEvent.CommodityNetworkChange] += networkListeners[i].OnCommodityNetworkChange;
        }
    }

    public void DeregisterWorldListener(GameObject go)
    {
        // -= removes one matching subscription per handler, so each call undoes one earlier
        // RegisterWorldListener call.
        ITileChangeListener[] tileListeners = go.GetComponents<ITileChangeListener>();
        for (int i = 0; i < tileListeners.Length; ++i)
        {
            _worldEventListeners[(int)WorldEvent.TileChange] -= tileListeners[i].OnTileChange;
        }

        IBuildingChangeListener[] buildingListeners = go.GetComponents<IBuildingChangeListener>();
        for (int i = 0; i < buildingListeners.Length; ++i)
        {
            _worldEventListeners[(int)WorldEvent.BuildingChange] -= buildingListeners[i].OnBuildingChange;
        }

        IServiceChangeListener[] serviceListeners = go.GetComponents<IServiceChangeListener>();
        for (int i = 0; i < serviceListeners.Length; ++i)
        {
            _worldEventListeners[(int)WorldEvent.ServiceChange] -= serviceListeners[i].OnServiceChange;
        }

        IPopulationChangeListener[] personChangeListeners = go.GetComponents<IPopulationChangeListener>();
        for (int i = 0; i < personChangeListeners.Length; ++i)
        {
            _worldEventListeners[(int)WorldEvent.PopulationChange] -= personChangeListeners[i].OnPopulationChange;
        }

        ICommodityNetworkChangeListener[] networkListeners = go.GetComponents<ICommodityNetworkChangeListener>();
        for (int i = 0; i < networkListeners.Length; ++i)
        {
            _worldEventListeners[(int)WorldEvent.CommodityNetworkChange] -= networkListeners[i].OnCommodityNetworkChange;
        }
    }

    // Update is called once per frame
    private void LateUpdate ()
    {
        // Without a capital nothing runs and the flags stay set, so events raised in the meantime
        // are delivered on the first frame that has a capital.
        if (Player.Instance.HasCapital)
        {
            if (EventHasHappened(WorldEvent.TileChange) || EventHasHappened(WorldEvent.BuildingChange))
            {
                //  This needs to be calculated before all other subsystems
                foreach (Tile tile in TileManager.Instance.AllTiles)
                {
                    tile.RecalculateStability();
                }
            }

            //  This needs to be calculated before all other subsystems
            if (EventHasHappened(WorldEvent.CommodityNetworkChange) || EventHasHappened(WorldEvent.TileChange))
            {
                RegionManager.Instance.CalculateRegions();
            }

            // Dispatches in WorldEvent index order and clears each flag after its listeners run.
            // If a listener raises a later-indexed event during this pass, it is delivered this
            // frame; an earlier-indexed one waits until the next frame.
            for (int i = 0; i < _worldEventHasHappened.Length; ++i)
            {
                if (_worldEventHasHappened[i])
                {
                    if (_worldEventListeners[i] != null)
                    {
                        _worldEventListeners[i]();
                    }
                    _worldEventHasHappened[i] = false;
                }
            }
        }
    }
}
