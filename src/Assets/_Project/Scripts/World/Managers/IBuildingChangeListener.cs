/// <summary>
/// Single parameterless callback, OnBuildingChange; implementers re-read any state they need.
/// </summary>
public interface IBuildingChangeListener
{
	void OnBuildingChange();
}
