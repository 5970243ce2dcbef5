/*
 * Builds the menu scene. A MenuManager root holds an EventSystem and a canvas whose first child is
 * a transparent fade image. Under the canvas come the menu objects, each made by AddMenu with its
 * component type, MenuType and title. Buttons made by ShowMenu point to other menus by MenuType,
 * not by object reference. Most menus end with a Back button from the Back helper. MenuScene is
 * created last as a separate root object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The menu scene: MenuManager (kept across scenes) with its EventSystem and one Menu per MenuType, and MenuScene.
public static class MenuSceneContent
{
	public static void Build()
	{
		GameObject manager = Make.GameObject("MenuManager", null, typeof(MenuManager));
		Make.GameObject("EventSystem", manager.transform, typeof(EventSystem));
		Transform canvas = Make.Ui("MenuCanvas", manager.transform, typeof(Canvas)).transform;
		Image fade = Make.Image("ScreenFade", canvas);
		// The fade image starts as black with zero alpha, so nothing is covered.
		fade.color = new Color(0f, 0f, 0f, 0f);
		manager.Get<MenuManager>().Set("_screenFadeImage", fade);

		Transform main = AddMenu(canvas, "MainMenu", typeof(MainMenu), MenuType.MainMenu, "Floating Islands");
		main.GetComponent<MainMenu>().Set("_versionText", Make.Label("VersionText", main, ""));
		Make.Button("NewGameButton", main, "New Game", typeof(StartNewGameButton));
		Make.Button("SandboxButton", main, "Sandbox", typeof(StartSandboxGameButton));
		GameObject toggle = Make.Ui("TutorialToggle", main, typeof(Toggle), typeof(TutorialToggle));
		// The tutorial toggle starts on through its _isOn field.
		toggle.Get<Toggle>().Set("_isOn", true);
		Make.Label("Text", toggle.transform, "Tutorial");
		ShowMenu(main, "LoadButton", "Load Game", MenuType.LoadMenu);
		ShowMenu(main, "OptionsButton", "Options", MenuType.OptionsMenu);
		Make.Button("AboutButton", main, "About", typeof(AboutButton));
		Make.Button("CreditsButton", main, "Credits", typeof(CreditsButton));
		Make.Button("FeedbackButton", main, "Give Feedback", typeof(GiveFeedbackButton));
		Make.Button("MailingListButton", main, "Join Mailing List", typeof(JoinMailingListButton));
		Make.Button("IWouldBuyThisButton", main, "I Would Buy This", typeof(IWouldBuyThisButton));
		Make.Button("QuitButton", main, "Quit", typeof(QuitGameButton));

		Transform pause = AddMenu(canvas, "PauseMenu", typeof(Menu), MenuType.PauseMenu, "Paused");
		Make.Button("ResumeButton", pause, "Resume", typeof(HideMenuButton));
		ShowMenu(pause, "SaveButton", "Save Game", MenuType.SaveMenu);
		ShowMenu(pause, "LoadButton", "Load Game", MenuType.LoadMenu);
		ShowMenu(pause, "OptionsButton", "Options", MenuType.OptionsMenu);
		Make.Button("MainMenuButton", pause, "Main Menu", typeof(MainMenuButton));
		Make.Button("QuitButton", pause, "Quit", typeof(QuitGameButton));

		// The save and load menus share this loop; only the MenuType and title differ, and each
		// gets five slots.
		foreach (MenuType type in new[] { MenuType.SaveMenu, MenuType.LoadMenu })
		{
			Transform menu = AddMenu(canvas, type.ToString(), typeof(SaveLoadMenu), type, type == MenuType.SaveMenu ? "Save Game" : "Load Game");
			menu.GetComponent<SaveLoadMenu>().Set("_saveSlotPrefab", Prefabs.SaveSlotPrefab, "_saveSlotParent", Make.Ui("Slots", menu).transform, "_numSaveSlots", 5);
			Back(menu);
		}

		Transform options = AddMenu(canvas, "OptionsMenu", typeof(OptionsMenu), MenuType.OptionsMenu, "Options");
		foreach (SettingsTypeFloat setting in new[] { SettingsTypeFloat.VolumeMaster, SettingsTypeFloat.VolumeMusic, SettingsTypeFloat.VolumeSounds })
		{
			// Substring(6) drops the first six characters, so VolumeMaster becomes "Master". That
			// gives the object name "MasterSlider", the label "Master Volume" and the field
			// "_masterSlider".
			string name = setting.ToString().Substring(6);
			GameObject slider = Make.Ui(name + "Slider", options, typeof(Slider), typeof(VolumeSlider));
			slider.Get<VolumeSlider>().Set("_setting", setting);
			Make.Label("Text", slider.transform, name + " Volume");
			options.GetComponent<OptionsMenu>().Set("_" + name.ToLower() + "Slider", slider.Get<Slider>());
		}
		Make.Button("SaveSettingsButton", options, "Save", typeof(SaveSettingsButton));
		Back(options);

		Transform about = AddMenu(canvas, "AboutMenu", typeof(AboutMenu), MenuType.AboutMenu, "About");
		Make.Label("AboutText", about, "Hold the falling islands together: build, trade, research and reconnect the Zardims.");
		Back(about);
		Transform credits = AddMenu(canvas, "CreditsMenu", typeof(Menu), MenuType.CreditsMenu, "Credits");
		Make.Label("CreditsText", credits, "Made by the Floating Islands team.");
		Back(credits);

		Make.GameObject("MenuScene", null, typeof(MenuScene));
	}

	/// <summary>
	/// The component is cast to Menu, so the type passed in must derive from Menu, or the cast
	/// throws InvalidCastException.
	/// </summary>
	private static Transform AddMenu(Transform canvas, string name, Type type, MenuType menuType, string title)
	{
		GameObject menu = Make.Ui(name, canvas, type);
		((Menu)menu.GetComponent(type)).Set("_menuType", menuType);
		Make.Label("Title", menu.transform, title);
		return menu.transform;
	}

	private static void ShowMenu(Transform parent, string name, string label, MenuType menu)
	{
		Make.Button(name, parent, label, typeof(ShowMenuButton)).Get<ShowMenuButton>().Set("_menu", menu);
	}

	private static void Back(Transform menu)
	{
		// Every Back button uses GoBackButton.
		Make.Button("BackButton", menu, "Back", typeof(GoBackButton));
	}
}
