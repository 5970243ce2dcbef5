/*
 * Menu-scene singleton that shows the main menu and starts the menu music on Start. After
 * FadeMusicOut is called, it fades that music out over 0.2 seconds and then stops it.
 */
using UnityEngine;

public class MenuScene : SingletonBehaviour<MenuScene>
{
	private SoundInstance _menuMusic;
	private Duration _fadeOutDuration;
	private bool _startFading;

	private void Start()
	{
		MenuManager.Instance.ShowMenu(MenuType.MainMenu);
		_menuMusic = Sound.Play(SoundMenuLayer.CustomFaketro, 0.0f, "AudioMusic");
	}

	public void FadeMusicOut()
	{
		_startFading = true;
		_fadeOutDuration = new Duration(0.2f);
	}

	private void Update()
	{
		if (_startFading)
		{
			if (_fadeOutDuration.HasElapsed)
			{
				_menuMusic.Stop();
				_startFading = false;
			}
			else if (!_menuMusic.IsPooled)
			{
				// Volume follows the proportion of the fade still remaining; this step is skipped
				// once the sound instance has gone back to its pool.
				_menuMusic.SetVolumeMultiplier(_fadeOutDuration.ProportionRemaining);
			}
		}
	}
}
