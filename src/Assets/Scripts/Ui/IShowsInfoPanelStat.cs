/// <summary>
/// Pairs a visibility check with the stat it gates.
/// </summary>
public interface IShowsInfoPanelStat
{
	bool ShouldShowInfoPanelStat();
	InfoPanelStat GetInfoPanelStat();
}
