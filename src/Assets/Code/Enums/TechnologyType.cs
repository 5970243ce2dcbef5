public enum TechnologyType
{
	Building,
	Ability,
	Zardim,
	Upgrade
}
