/// <summary>
/// Receives progress along a path of hex coordinates, including when the next cell blocks it.
/// </summary>
public interface IPathingListener
{
	void OnCoordinateVisited(HexCoordinate coordinate);
	void OnDestinationReached(HexCoordinate destination);
	void OnNextCellNotTraversable(HexCoordinate nextCoordinate, HexCoordinate destination);
}
