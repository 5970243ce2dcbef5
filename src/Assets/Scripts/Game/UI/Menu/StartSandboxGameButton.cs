/*
 * Button that fades the menu music, selects sandbox mode with the tutorial off, then starts a new
 * world.
 */
using UnityEngine;

public class StartSandboxGameButton : ButtonBehaviour
{
	protected override void OnClick()
	{
		MenuScene.Instance.FadeMusicOut();

		GameSession.Instance.SetGameMode(GameMode.Sandbox);
		GameSession.Instance.SetTutorialMode(false);
		SceneLoader.Instance.StartNewWorld();
	}
}
