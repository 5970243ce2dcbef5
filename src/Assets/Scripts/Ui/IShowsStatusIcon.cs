/// <summary>
/// A status icon paired with its visibility check, like IShowsInfoPanelStat.
/// </summary>
public interface IShowsStatusIcon
{
	bool ShouldShowStatusIcon();
	BuildingStatusIcon GetStatusIcon();
}
