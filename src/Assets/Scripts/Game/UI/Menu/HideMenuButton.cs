/*
 * Button that closes the current menu through MenuManager without recording it for going back.
 */
using UnityEngine;

public class HideMenuButton : ButtonBehaviour
{
	protected override void OnClick ()
	{
		MenuManager.Instance.HideMenu();
	}
}
