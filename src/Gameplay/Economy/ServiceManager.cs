/*
 * Records which service providers cover each hex cell, so other code can ask whether a tile has a
 * given service. Each cell lazily holds an array with one provider list per Service value, and
 * every add or remove raises a ServiceChange world event.
 */
using UnityEngine;
using System.Collections.Generic;

public class ServiceManager : SingletonBehaviour<ServiceManager>
{
    /// <summary>
    /// Cells start empty; the array and each list inside it are created on first use by
    /// ProvideService.
    /// </summary>
    private HexGrid<List<ServiceProvider>[]> _serviceGrid;

    [SerializeField, Tooltip("Consumption rates are multiplied by this value when the consumption service is provided.")]
    private float _consumptionServiceMultiplier = 0.75f;
    [SerializeField, Tooltip("Productivity rates are multiplied by this value when the productivity service is provided.")]
    private float _productivityServiceMultiplier = 1.25f;

    public float ProductivityServiceMultiplier { get { return _productivityServiceMultiplier; } }
    public float ConsumptionServiceMultiplier { get { return _consumptionServiceMultiplier; } }

    public override void Awake()
    {
        base.Awake();
        // Sized from TileManager's grid, so the TileManager instance must exist when this Awake
        // runs.
        _serviceGrid = new HexGrid<List<ServiceProvider>[]>(SingletonBehaviour<TileManager>.Instance.GridWidth, SingletonBehaviour<TileManager>.Instance.GridHeight);
    }

    public void ProvideService(HexCoordinate coordinate, ServiceProvider serviceProvider)
    {
        if (_serviceGrid.IsCellEmpty(coordinate))
        {
            _serviceGrid.SetCell(coordinate, new List<ServiceProvider>[EnumUtils.GetCount<Service>()]);
        }
        if (_serviceGrid.GetCell(coordinate)[(int)serviceProvider.Service] == null)
        {
            _serviceGrid.GetCell(coordinate)[(int)serviceProvider.Service] = new List<ServiceProvider>();
        }
        // A list lets overlapping providers stack: the service stays until every provider is
        // removed, and the same provider added twice needs two removals.
        _serviceGrid.GetCell(coordinate)[(int)serviceProvider.Service].Add(serviceProvider);

        SingletonBehaviour<WorldManager>.Instance.TriggerWorldEvent(WorldEvent.ServiceChange);
    }

    public void RemoveService(HexCoordinate coordinate, ServiceProvider serviceProvider)
    {
        // Expects an earlier ProvideService for this coordinate and service, since only that
        // method creates the cell array and the list.
        _serviceGrid.GetCell(coordinate)[(int)serviceProvider.Service].Remove(serviceProvider);

        SingletonBehaviour<WorldManager>.Instance.TriggerWorldEvent(WorldEvent.ServiceChange);
    }

    public bool HasService(HexCoordinate coordinate, Service service)
    {
        List<ServiceProvider>[] listsForTile = _serviceGrid.GetCell(coordinate);

        if (listsForTile != null && listsForTile[(int)service] != null)
        {
            return listsForTile[(int)service].Count > 0;
        }

        return false;
    }
}
