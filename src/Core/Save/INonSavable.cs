/// <summary>
/// Empty marker: JSONConverter leaves out any MonoBehaviour implementing it when saving a
/// GameObject.
/// </summary>
public interface INonSavable
{
}
