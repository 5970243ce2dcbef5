/*
 * Base menu component holding its MenuType for registration and overridable OnShow/OnHide hooks;
 * IsShowing checks whether it is MenuManager's current menu.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	[SerializeField] protected MenuType _menuType;

	public bool IsShowing { get { return MenuManager.Instance.CurrentMenu == this; } }
	public MenuType MenuType { get { return _menuType; } }

	public virtual void OnShow ()
	{
		
	}

	public virtual void OnHide ()
	{
		
	}
}
