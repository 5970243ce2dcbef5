// Sound cues (indices of the sound banks in Resources) for the menu music.
public static class SoundMenuLayer
{
	public const int CustomFaketro = 7;
}
