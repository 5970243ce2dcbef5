/// <summary>
/// Whether a game is played normally or in sandbox mode.
/// </summary>
public enum GameMode
{
	Normal,
	Sandbox
}
