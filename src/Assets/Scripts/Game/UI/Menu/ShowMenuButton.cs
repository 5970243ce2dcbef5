/*
 * Button that shows whichever menu type is set on it in the inspector.
 */
using UnityEngine;

public class ShowMenuButton : ButtonBehaviour
{
	[SerializeField] private MenuType _menu;

	protected override void OnClick()
	{
		MenuManager.Instance.ShowMenu(_menu);
	}
}
