/*
 * Menu subclass with no added behaviour; MenuManager registers it under the MenuType set on it.
 */
using UnityEngine;

public class AboutMenu : Menu
{	
	
}
