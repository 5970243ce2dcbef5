public enum HUDElement
{
	IslandTools,
	InfoPanel,
	Resources,
	RoadTool,
	DestroyTool,
	SpeedControls,
	TechTree,
	MonolithDisplay,
	Overview,
	Advisor,
	Visualizations
}
