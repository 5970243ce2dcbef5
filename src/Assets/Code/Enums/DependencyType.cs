public enum DependencyType
{
	RequiresAll,
	RequiresOne
}
