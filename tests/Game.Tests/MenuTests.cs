/*
 * Walks the menus from the main menu and the pause menu: which screen each button opens and how
 * back returns, pausing that freezes the stability countdown, link and quit buttons that print
 * instead of acting, going back to the main menu and starting again, the new-game, tutorial and
 * sandbox setups, and the speed buttons. Menu music counts as playing when any playing sound uses
 * the clip with that name.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Menus, pause, links and quit; new game, tutorial, sandbox and game speed.
public class MenuTests : GameTest
{
	private static bool MenuMusicPlays()
	{
		return Object.FindObjectsOfType<SoundInstance>().Any(s => s.IsPlaying && s.AudioSource.clip.name == "CustomFaketro");
	}

	[Fact]
	public void MainMenuShowsVersionAndPlaysMenuMusic()
	{
		Assert.Contains("MenuCanvas/MainMenu/VersionText: ALPHA v0.7", Run("show"));
		Assert.True(MenuMusicPlays());
		AssertNoErrors();
	}

	/// <summary>
	/// Each row pairs a main-menu button with a line that only its menu prints.
	/// </summary>
	[Theory]
	[InlineData("AboutButton", "AboutMenu/Title: About")]
	[InlineData("CreditsButton", "CreditsMenu/Title: Credits")]
	[InlineData("OptionsButton", "OptionsMenu/MusicSlider/Text: Music Volume")]
	[InlineData("LoadButton", "LoadMenu/Slots/Save Slot(Clone)/Main: EMPTY")]
	public void MenuButtonOpensItsMenuAndGoBackReturns(string button, string shown)
	{
		string screen = Run("click " + button, "show");
		Assert.Contains(shown, screen);
		// The main menu hides while another menu shows.
		Assert.DoesNotContain("MainMenu/", screen);
		screen = Run("click BackButton", "show");
		Assert.Contains("MainMenu/VersionText", screen);
		Assert.DoesNotContain(shown, screen);
		AssertNoErrors();
	}

	[Fact]
	public void EscapeOpensPauseMenuOverHiddenHudAndResumeOrEscapeClosesIt()
	{
		StartNewGame();
		string screen = Run("key Escape", "show");
		Assert.Contains("PauseMenu/Title: Paused", screen);
		Assert.DoesNotContain("HUD/", screen);
		Assert.True(GameSession.Instance.IsPaused);
		// While paused, two seconds of waiting leave the stability timer exactly where it was.
		float stability = MonolithManager.Instance.StabilityTimeRemaining;
		Run("wait 2");
		Assert.Equal(stability, MonolithManager.Instance.StabilityTimeRemaining);
		// A menu opened from the pause menu goes back to it
		Assert.Contains("PauseMenu/ResumeButton", Run("click OptionsButton", "click BackButton", "show"));
		screen = Run("click ResumeButton", "show");
		Assert.DoesNotContain("PauseMenu", screen);
		Assert.Contains("Canvas/HUD/ResourceDisplay/MatterText: 100", screen);
		// Escape toggles the pause menu, and after the second press no menu is showing.
		Assert.Contains("PauseMenu/Title", Run("key Escape", "show"));
		Assert.Contains("HUD/ResourceDisplay", Run("key Escape", "show"));
		Assert.False(MenuManager.Instance.IsMenuShowing);
		AssertNoErrors();
	}

	[Fact]
	public void LinksPrintTheirUrlsAndQuitEndsTheRun()
	{
		BuildInfo info = BuildInfo.Instance;
		// Links print open url lines instead of opening anything. The buy button also logs an
		// analytics event before its URL, and the last empty string expects a final newline.
		// Carriage returns are stripped so the comparison holds on any line ending.
		string printed = Run("click FeedbackButton", "click MailingListButton", "click IWouldBuyThisButton", "click QuitButton", "show");
		Assert.Equal(string.Join("\n", "open url: " + info.FeedbackPageURL, "open url: " + info.MailingListSingupURL,
			"analytics: IWouldBuyThisClicked {}", "open url: " + info.IWouldBuyThisURL, ""), printed.Replace("\r", ""));
		// Quit only raises the host's flag.
		Assert.True(HeadlessHost.QuitRequested);
	}

	[Fact]
	public void MainMenuButtonInPauseMenuReturnsToMainMenuAndAnotherGameStarts()
	{
		StartNewGame();
		string screen = Run("key Escape", "click MainMenuButton", "wait 1.5", "show");
		Assert.Contains("MainMenu/VersionText: ALPHA v0.7", screen);
		Assert.DoesNotContain("HUD/", screen);
		// Leaving the game removes the game scene's tile manager and leaves a single MenuManager.
		Assert.False(TileManager.HasInstance);
		Assert.Single(Object.FindObjectsOfType<MenuManager>());
		Assert.True(MenuMusicPlays());
		Assert.Contains("MatterText: 100", Run("click NewGameButton", "wait 1", "show"));
		AssertNoErrors();
	}

	[Fact]
	public void NewGameWithoutTutorialHasCapitalMatterIslandPoolAndZardims()
	{
		StartNewGame();
		string screen = Run("show", "map");
		Assert.Contains("Canvas/HUD/ResourceDisplay/MatterText: 100", screen);
		Assert.Contains("0,0,0 Plains Capital\n", screen);
		// Without the tutorial the game starts with five islands in the scouting pool and three
		// Zardims.
		Assert.Equal(5, ScoutManager.Instance.NumIslandsInPool);
		Assert.Equal(3, Object.FindObjectsOfType<Monolith>().Length);
		// No tutorial text appears even after 4 s.
		Assert.DoesNotContain("TutorialText", Run("wait 4", "show"));
		AssertNoErrors();
	}

	[Fact]
	public void TutorialGameHidesHudAndShowsFirstMessageAfterThreeSeconds()
	{
		StartNewGame(true);
		string screen = Run("wait 2", "show");
		Assert.DoesNotContain("HUD/", screen);
		Assert.DoesNotContain("TutorialText", screen);
		Assert.Contains("TutorialPanel/TutorialText: Welcome to the Collegium", Run("wait 1", "show"));
		// The tutorial starts with one island in the pool and no Zardims.
		Assert.Equal(1, ScoutManager.Instance.NumIslandsInPool);
		Assert.Empty(Object.FindObjectsOfType<Monolith>());
		AssertNoErrors();
	}

	[Fact]
	public void SandboxHasNoStabilityCountdownAndHidesZardimDisplay()
	{
		string screen = Run("click SandboxButton", "wait 1", "click FastestSpeedButton", "wait 5", "show");
		// Even after 5 s at fastest speed, the sandbox timer still holds its 20 minutes.
		Assert.Equal(20 * 60f, MonolithManager.Instance.StabilityTimeRemaining);
		Assert.DoesNotContain("MonolithDisplayButton", screen);
		Assert.Contains("MatterText: 100", screen);
		AssertNoErrors();
	}

	[Theory]
	[InlineData("PausedSpeedButton", 0)]
	[InlineData("FastSpeedButton", 2)]
	public void SpeedButtonsSetHowFastTheStabilityTimerRuns(string button, int speed)
	{
		StartNewGame();
		// Hovering the Zardim display shows the countdown tooltip that the screen is checked for.
		Run("click " + button, "hover MonolithDisplayButton");
		float before = MonolithManager.Instance.StabilityTimeRemaining;
		string screen = Run("wait 10", "show");
		float after = MonolithManager.Instance.StabilityTimeRemaining;
		// Over 10 s, paused takes 0 s off the timer and fast takes 20 s, checked to one decimal
		// place.
		Assert.Equal(10f * speed, before - after, 1);
		// The escaped \\n is a literal backslash and n inside the printed tooltip text.
		Assert.Contains("Time until destabilization:\t" + StringUtils.GetTimeString(after) + "\\n", screen);
		AssertNoErrors();
	}
}
