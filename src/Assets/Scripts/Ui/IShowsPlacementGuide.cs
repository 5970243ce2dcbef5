/// <summary>
/// Both methods take the tile under consideration, so the guide can vary by position.
/// </summary>
public interface IShowsPlacementGuide
{
	bool ShouldShowPlacementGuide(Tile tile);
	PlacementGuide GetPlacementGuide(Tile tile);
}
