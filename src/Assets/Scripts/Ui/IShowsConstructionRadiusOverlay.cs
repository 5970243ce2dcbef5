/// <summary>
/// Supplies the radius used for the implementer's construction overlay.
/// </summary>
public interface IShowsConstructionRadiusOverlay
{
	int GetConstructionOverlayRadius();
}
