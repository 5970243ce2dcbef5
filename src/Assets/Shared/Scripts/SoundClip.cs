// Sound cues (indices of the sound banks in Resources) for island placement.
public enum SoundClip
{
	Click = 2,
	Place = 3
}
