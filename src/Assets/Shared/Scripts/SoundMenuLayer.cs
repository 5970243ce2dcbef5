/// <summary>
/// Integer layer id passed to Sound.Play, as in MenuScene.
/// </summary>
public static class SoundMenuLayer
{
	public const int CustomFaketro = 7;
}
