/// <summary>
/// Multi-stat counterpart of IShowsInfoPanelStat, without a visibility check.
/// </summary>
public interface IShowsInfoPanelStats
{
	InfoPanelStat[] GetInfoPanelStats();
}
