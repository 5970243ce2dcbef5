/// <summary>
/// Single parameterless callback, OnPopulationChange, with no change details passed.
/// </summary>
public interface IPopulationChangeListener
{
	void OnPopulationChange();
}
