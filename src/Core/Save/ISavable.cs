/// <summary>
/// Empty marker interface implemented by Island; JSONConverter does not test for it.
/// </summary>
public interface ISavable
{
}
