public enum GlobalBonus
{
	ProductionTime,
	MatterGain,
	MatterCap,
	ScoutingTime,
	WorkerSpeed,
	BuildingDiscount
}
