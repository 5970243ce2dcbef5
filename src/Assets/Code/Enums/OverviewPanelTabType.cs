public enum OverviewPanelTabType
{
	Workers,
	Commodities
}
