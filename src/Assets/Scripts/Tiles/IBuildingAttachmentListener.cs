/// <summary>
/// Receives the building that has just been attached.
/// </summary>
public interface IBuildingAttachmentListener
{
	void OnBuildingAttached(Building building);
}
