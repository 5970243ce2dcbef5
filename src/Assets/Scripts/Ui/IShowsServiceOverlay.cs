/// <summary>
/// Names the service whose overlay the implementer shows.
/// </summary>
public interface IShowsServiceOverlay
{
	Service GetOverlayService();
}
