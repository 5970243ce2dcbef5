/// <summary>
/// Button that opens the Credits menu through MenuManager, recording the current menu for going
/// back.
/// </summary>
public class CreditsButton : ButtonBehaviour
{
	protected override void OnClick ()
	{
		MenuManager.Instance.ShowMenu(MenuType.CreditsMenu);
	}
}
