/// <summary>
/// Integer sound ids; changing a value changes which sound plays.
/// </summary>
public static class GameSound
{
	public const int ButtonPress = 0;
	public const int BuildButtonPress = 1;
}
