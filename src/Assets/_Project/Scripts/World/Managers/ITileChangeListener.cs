/// <summary>
/// Single parameterless callback, OnTileChange, with no change details passed.
/// </summary>
public interface ITileChangeListener
{
	void OnTileChange();
}
