/*
 * Provides a service to every hex coordinate within a radius while its productivity modifiers
 * yield at least 1. It registers with ServiceManager when productivity rises to that level and
 * unregisters when it falls, so each registration is paired with one removal. The covered
 * coordinates and the modifiers are cached once in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class ServiceProvider : MonoBehaviour, ICapability, IShowsConstructionRadiusOverlay, IShowsServiceOverlay
{
    [SerializeField]
    private Service _service;
    public Service Service => _service;

    [SerializeField]
    [NotNegative]
    private int _radius = 2;
    public int Radius => _radius;

    private IProductivityModifier[] _productivityModifiers;
    private bool _isCurrentlyProviding;
    private List<HexCoordinate> _nearbyCoordinates;

    private void Awake()
    {
        _productivityModifiers = GetComponents<IProductivityModifier>();
        // Uses the object's position at Awake time, so coverage is fixed to where the object was
        // when it woke.
        _nearbyCoordinates = HexCoordinate.FromCartesian(transform.position).GetCoordinatesInRadius(_radius);

        // Notifies the world that service coverage may have changed.
        WorldManager.Instance.TriggerWorldEvent(WorldEvent.ServiceChange);
    }

    private void Update()
    {
        bool wasCurrentlyProviding = _isCurrentlyProviding;

        float productivity = 1;
        for (int i = 0; i < _productivityModifiers.Length; i++)
        {
            productivity = _productivityModifiers[i].ModifyProductivity(productivity);
        }
        // Requires full productivity. A partially productive building, for example at 0.5, does
        // not provide the service at all.
        _isCurrentlyProviding = productivity >= 1;

        // Acts only on transitions, so ServiceManager gets a single add or remove per change
        // instead of one every frame.
        if (!wasCurrentlyProviding && _isCurrentlyProviding)
        {
            for (int i = 0; i < _nearbyCoordinates.Count; i++)
            {
                ServiceManager.Instance.ProvideService(_nearbyCoordinates[i], this);
            }
        }
        if (wasCurrentlyProviding && !_isCurrentlyProviding)
        {
            for (int i = 0; i < _nearbyCoordinates.Count; i++)
            {
                ServiceManager.Instance.RemoveService(_nearbyCoordinates[i], this);
            }
        }
    }

    private void OnDestroy()
    {
        // Skipped when Game no longer exists, so managers are not called during shutdown. Removal
        // happens only if this provider was registered.
        if (Game.Exists)
        {
            if (_isCurrentlyProviding)
            {
                for (int i = 0; i < _nearbyCoordinates.Count; i++)
                {
                    ServiceManager.Instance.RemoveService(_nearbyCoordinates[i], this);
                }
            }
        }
    }

    public ObjectCapability GetCapability()
    {
        return new ProvidesServiceCapability("Provides", IconManager.Instance.GetServiceSprite(_service), _service.ToString());
    }

    public int GetConstructionOverlayRadius()
    {
        return _radius;
    }

    public Service GetOverlayService()
    {
        return _service;
    }
}
