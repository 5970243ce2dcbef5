/*
 * Options menu that, each time it is shown, copies the current master, music and sound volumes
 * from GameSettings into its three sliders.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : Menu
{
	[SerializeField] public Slider _masterSlider;
	[SerializeField] public Slider _musicSlider;
	[SerializeField] public Slider _soundsSlider;
	
	public override void OnShow ()
	{
		base.OnShow();
		_masterSlider.value = GameSettings.Instance.VolumeMaster;
		_musicSlider.value = GameSettings.Instance.VolumeMusic;
		_soundsSlider.value = GameSettings.Instance.VolumeSounds;
	}
}
