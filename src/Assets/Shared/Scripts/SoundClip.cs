/// <summary>
/// The values are explicit, so reordering or adding members leaves existing ones unchanged.
/// </summary>
public enum SoundClip
{
	Click = 2,
	Place = 3
}
