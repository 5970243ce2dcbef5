public enum MenuType
{
	MainMenu,
	PauseMenu,
	AboutMenu,
	CreditsMenu,
	SaveMenu,
	LoadMenu,
	OptionsMenu
}
