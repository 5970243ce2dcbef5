/// <summary>
/// Single parameterless callback, OnServiceChange, with no change details passed.
/// </summary>
public interface IServiceChangeListener
{
	void OnServiceChange();
}
