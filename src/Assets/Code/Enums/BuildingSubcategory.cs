/// <summary>
/// A finer division of buildings than BuildingCategory, in three levels.
/// </summary>
public enum BuildingSubcategory
{
	Level1,
	Level2,
	Level3
}
