/*
 * Button that fades the menu music, selects normal game mode and starts a new world.
 */
using UnityEngine;

public class StartNewGameButton : ButtonBehaviour
{
	protected override void OnClick()
	{
		MenuScene.Instance.FadeMusicOut();

		GameSession.Instance.SetGameMode(GameMode.Normal);
		SceneLoader.Instance.StartNewWorld();
	}
}
