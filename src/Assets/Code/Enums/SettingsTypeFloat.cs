public enum SettingsTypeFloat
{
	VolumeMaster,
	VolumeSounds,
	VolumeMusic
}
