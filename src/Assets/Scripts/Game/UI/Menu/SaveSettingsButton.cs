/*
 * Button that tells GameSettings to save the current settings.
 */
using UnityEngine;

public class SaveSettingsButton : ButtonBehaviour
{
	protected override void OnClick()
	{
		GameSettings.Instance.SaveSettings();
	}
}
