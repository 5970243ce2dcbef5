/// <summary>
/// Groups of buildings; each has one toolbar button, BuildingCategoryButton.
/// </summary>
public enum BuildingCategory
{
	Resources,
	Refining,
	Society,
	Services
}
