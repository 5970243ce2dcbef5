public enum WorldEvent
{
	TileChange,
	BuildingChange,
	ServiceChange,
	PopulationChange,
	CommodityNetworkChange
}
