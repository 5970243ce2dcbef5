/*
 * Slider that forwards its value to the GameSettings volume setter matching its configured
 * setting: master, sounds or music.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : SliderBehaviour 
{	
	[SerializeField] private SettingsTypeFloat _setting;

	protected override void OnValueChanged()
	{
		switch (_setting)
		{
			case SettingsTypeFloat.VolumeMaster:
				GameSettings.Instance.SetVolumeMaster(_slider.value);
				break;
			case SettingsTypeFloat.VolumeSounds:
				GameSettings.Instance.SetVolumeSounds(_slider.value);
				break;
			case SettingsTypeFloat.VolumeMusic:
				GameSettings.Instance.SetVolumeMusic(_slider.value);
				break;
			// Any other SettingsTypeFloat value only logs an error and changes nothing.
			default:
				Debug.LogError("You done used the wrong thing somehow!?");
				break;
		}		
	}
}
