/*
 * Gates a building's productivity on its tile having a given service. Without the service, output
 * drops to zero, a status icon is shown, and placement guides flag candidate tiles that lack it.
 */
using UnityEngine;

public class RequiresService : BuildingComponent, IProductivityModifier, IShowsStatusIcon, ICapability, IShowsPlacementGuide, IShowsServiceOverlay
{
    [SerializeField]
    private Service _service;
    public Service Service => _service;

    public float ModifyProductivity(float inputProductivity)
    {
        // All-or-nothing: the input passes through unchanged when the service is present and
        // becomes 0 when it is not.
        return _building.Tile.HasService(_service) ? inputProductivity : 0;
    }

    public bool ShouldShowStatusIcon()
    {
        // Mirrors ModifyProductivity, so the icon appears exactly when productivity is zeroed by
        // the missing service.
        return !_building.Tile.HasService(_service);
    }

    public BuildingStatusIcon GetStatusIcon()
    {
        Sprite serviceSprite = IconManager.Instance.GetServiceSprite(_service);
        return new BuildingStatusIcon(serviceSprite, $"Not in range of {_service.ToString().ToLower()} service");
    }

    public ObjectCapability GetCapability()
    {
        return new RequiresServiceCapability("Requires", IconManager.Instance.GetServiceSprite(_service), _service.ToString());
    }

    public bool ShouldShowPlacementGuide(Tile tile)
    {
        // The guide is shown only on candidate tiles that lack the service, marking where the
        // building would be idle.
        return !tile.HasService(_service);
    }

    public PlacementGuide GetPlacementGuide(Tile tile)
    {
        return new PlacementGuide(IconManager.Instance.GetServiceSprite(_service));
    }

    public Service GetOverlayService()
    {
        return _service;
    }
}
