/// <summary>
/// Whether the game is running normally. False while a scene is being torn down, so that 'OnDestroy' methods
/// skip clean-up work on objects that are being destroyed with them.
/// </summary>
public static class Game
{
	public static bool Exists { get; internal set; } = true;
}
