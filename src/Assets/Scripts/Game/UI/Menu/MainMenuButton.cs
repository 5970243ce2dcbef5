/// <summary>
/// Button that asks SceneLoader to return to the main menu scene.
/// </summary>
public class MainMenuButton : ButtonBehaviour
{
	protected override void OnClick()
	{
		SceneLoader.Instance.GoToMainMenu();
	}
}
