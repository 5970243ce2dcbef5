public enum Ability
{
	DeveloperCheats,
	QuickScouting,
	SingleTileScouting,
	MonolithScouting
}
