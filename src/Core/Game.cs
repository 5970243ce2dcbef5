/// <summary>
/// Global flag that starts true; only this assembly can set it.
/// </summary>
public static class Game
{
	public static bool Exists { get; internal set; } = true;
}
