/// <summary>
/// Button that opens the About menu through MenuManager, pushing the current menu onto the back
/// stack.
/// </summary>
public class AboutButton : ButtonBehaviour
{
	protected override void OnClick ()
	{
		MenuManager.Instance.ShowMenu(MenuType.AboutMenu);
	}
}
