/// <summary>
/// Playback speeds from slowest to fastest; Paused is the default value.
/// </summary>
public enum GameSpeed
{
	Paused,
	Normal,
	Fast,
	Fastest
}
