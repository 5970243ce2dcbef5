/// <summary>
/// Building subtype that adds no members of its own.
/// </summary>
public class AdvancedHouse : Building
{
}
