using System.Globalization;
using System.IO;
using UnityEngine;

public class GameSettings : AutoSingletonBehaviour<GameSettings>
{
	private const string SETTINGS_FILE_NAME = "settings.txt";

	private float[] _values;

	public float VolumeMaster { get { return _values[(int)SettingsTypeFloat.VolumeMaster]; } }
	public float VolumeMusic { get { return _values[(int)SettingsTypeFloat.VolumeMusic]; } }
	public float VolumeSounds { get { return _values[(int)SettingsTypeFloat.VolumeSounds]; } }

	private static string SettingsFilePath { get { return Application.persistentDataPath + "/" + SETTINGS_FILE_NAME; } }

	public override void Awake()
	{
		base.Awake();

		_values = new float[EnumUtils.GetCount<SettingsTypeFloat>()];
		for (int i = 0; i < _values.Length; i++)
			_values[i] = 1f;

		// One "Setting=value" line per saved setting
		if (File.Exists(SettingsFilePath))
		{
			foreach (string line in File.ReadAllLines(SettingsFilePath))
			{
				string[] pair = line.Split('=');
				_values[(int)System.Enum.Parse(typeof(SettingsTypeFloat), pair[0])] = float.Parse(pair[1], CultureInfo.InvariantCulture);
			}
		}

		for (int i = 0; i < _values.Length; i++)
			SetValue((SettingsTypeFloat)i, _values[i]);
	}

	public void SetVolumeMaster(float volume)
	{
		SetValue(SettingsTypeFloat.VolumeMaster, volume);
	}

	public void SetVolumeMusic(float volume)
	{
		SetValue(SettingsTypeFloat.VolumeMusic, volume);
	}

	public void SetVolumeSounds(float volume)
	{
		SetValue(SettingsTypeFloat.VolumeSounds, volume);
	}

	public void SaveSettings()
	{
		string[] lines = new string[_values.Length];
		for (int i = 0; i < lines.Length; i++)
			lines[i] = (SettingsTypeFloat)i + "=" + _values[i].ToString(CultureInfo.InvariantCulture);

		File.WriteAllLines(SettingsFilePath, lines);
	}

	private void SetValue(SettingsTypeFloat setting, float value)
	{
		_values[(int)setting] = value;
		SoundManager.Instance.SetTagVolume(GetVolumeTag(setting), value);
	}

	private static string GetVolumeTag(SettingsTypeFloat setting)
	{
		switch (setting)
		{
			case SettingsTypeFloat.VolumeMaster:
				return SoundManager.MASTER_TAG;
			case SettingsTypeFloat.VolumeMusic:
				return MusicManager.MUSIC_TAG;
			default:
				return SoundManager.DEFAULT_TAG;
		}
	}
}
