/*
 * Persistent singleton that finds every child Menu, indexes them by MenuType and shows at most one
 * at a time. ShowMenu and GoBack both route through ChangeMenu, which keeps a back stack of
 * previously shown menus. HideMenu closes the current menu without recording it in that stack. The
 * class also runs half-second coroutines that fade a full-screen image to and from black.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuManager : SingletonBehaviour<MenuManager>
{
	[SerializeField] private Image _screenFadeImage;

	private Menu _currentMenu;
	/// <summary>
	/// The array is sized to the MenuType count. A type with no child Menu stays null, and showing
	/// that type would throw on the null menu.
	/// </summary>
	private Menu[] _menus = new Menu[EnumUtils.GetCount<MenuType>()];
	private List<Menu> _backStack = new List<Menu>();

	public Menu CurrentMenu { get { return _currentMenu; } }
	public bool IsMenuShowing { get { return _currentMenu != null; } }

	public override void Awake()
	{
		base.Awake();

		DontDestroyOnLoad(gameObject);

		Menu[] menus = GetComponentsInChildren<Menu>(true);
		for (int i = 0; i < menus.Length; i++)
		{
			// If two children share a MenuType, only the last one found stays registered; every
			// menu starts inactive.
			_menus[(int)menus[i].MenuType] = menus[i];
			menus[i].gameObject.SetActive(false);
		}
	}

	private void Start()
	{
		GameSession.EnsureInstanceExists();
		SceneLoader.EnsureInstanceExists();

		// Turn these back on if we are coming back from a load
		EventSystem eventSystem = GetComponentInChildren<EventSystem>();
		eventSystem.enabled = true;
	}

	public void ShowMenu(MenuType menu)
	{
		ChangeMenu(_menus[(int)menu], false);
	}

	private void ChangeMenu(Menu menu, bool goingBack)
	{
		if (_currentMenu != null)
		{
			if (!goingBack)
			{
				// Push the current menu onto the stack so that we can go back
				_backStack.Remove(_currentMenu);
				_backStack.Add(_currentMenu);
			}
			else
			{
				// Going back pops the top entry, which is the menu that GoBack passed in to return
				// to.
				_backStack.RemoveAt(_backStack.Count - 1);
			}

			HideMenu();
		}
		else
		{
			// Showing a menu while none is current starts a fresh history, so any back stack from
			// before a HideMenu is lost.
			_backStack.Clear();
		}

		_currentMenu = menu;
		_currentMenu.OnShow();
		_currentMenu.gameObject.SetActive(true);
	}

	public void GoBack()
	{
		ChangeMenu(_backStack[_backStack.Count - 1], true);
	}

	public void HideMenu()
	{
		if (_currentMenu != null)
		{
			_currentMenu.OnHide();
			_currentMenu.gameObject.SetActive(false);
			_currentMenu = null;
		}
	}

	public Coroutine FadeToBlack()
	{
		return StartCoroutine(FadeRoutine(true));
	}

	public Coroutine FadeFromBlack()
	{
		return StartCoroutine(FadeRoutine(false));
	}

	/// <summary>
	/// Each frame alpha is lerped over the Duration's elapsed proportion; it is then set exactly to
	/// the end value, because the last frame may stop short of it.
	/// </summary>
	private IEnumerator FadeRoutine(bool toBlack)
	{
		float startAlpha = (toBlack) ? 0 : 1;
		float endAlpha = (toBlack) ? 1 : 0;

		Duration duration = new Duration(0.5f);
		while (!duration.HasElapsed)
		{
			_screenFadeImage.color = Color.black.WithAlpha(Mathf.Lerp(startAlpha, endAlpha, duration.ProportionElapsed));
			yield return null;
		}

		_screenFadeImage.color = Color.black.WithAlpha(endAlpha);
	}
}
