/*
 * Tests tutorial milestones and help pages by reading the tutorial panel's line out of the "show"
 * dump and comparing it with the HostData.TutorialSteps messages. Private fields are set by
 * reflection to jump to a milestone or shorten the stability timer. The tests cover the first
 * milestones unlocking HUD buttons, milestone end actions, paging through help outside the
 * tutorial, and pages opened during the tutorial. They also cover a save and load mid-tutorial and
 * the advisor panel's advice and timers.
 */
using System.Reflection;
using Xunit;

public class TutorialTests : GameTest
{
	private const string Text = "TutorialPanel/TutorialText: ";

	// What the tutorial panel says now ("" when it is closed).
	private string Message()
	{
		string screen = Run("show");
		int at = screen.IndexOf(Text);
		// Takes the text after the prefix up to the end of its line; e.g.
		// "TutorialPanel/TutorialText: abc\nX" gives "abc".
		return at < 0 ? "" : screen.Substring(at + Text.Length).Split('\n')[0];
	}

	private static string Step(int milestone)
	{
		// Indexed by milestone position, so an index past the table throws.
		return HostData.TutorialSteps[milestone].Message;
	}

	private static void SetField(object target, string name, object value)
	{
		// Looks the field up on the runtime type; a wrong name gives a null FieldInfo and a
		// NullReferenceException.
		target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	/// <summary>
	/// Newline-separated so Play can split it into script lines.
	/// </summary>
	private const string PlaceTutorialIsland = "click IslandDisplayButton\nwait 0.1\nclick Island Tool(Clone)\npoint -3 1 2\npress left\nwait 4";

	private void Play(string lines)
	{
		Run(lines.Split('\n'));
	}

	[Fact]
	public void FirstMilestonesShowWhenTheirConditionsHoldAndUnlockTheHud()
	{
		StartNewGame(tutorial: true);
		// The islands button stays hidden until milestone 1 unlocks it.
		Assert.DoesNotContain("IslandDisplayButton", Run("show"));
		Run("wait 3");
		Assert.Equal(Step(0), Message());
		Run("key Space", "wait 4");
		Assert.Equal(Step(1), Message());
		Assert.Contains("Toolbar/IslandDisplayButton/Text: Islands", Run("show"));
		Run("click CloseTutorialButton", "wait 4");
		// Closing the panel leaves no message until the next condition holds.
		Assert.Equal("", Message());
		Play(PlaceTutorialIsland);
		Assert.Equal(Step(2), Message());
		Run("key Space", "wait 4");
		Assert.Equal(Step(3), Message());
		Assert.Contains("ResourceDisplay/MatterText: 100", Run("show"));
		Run("key Space", "wait 4");
		Assert.Equal(Step(4), Message());
		Play("key Space\nclick ResourcesButton\nwait 0.1\nclick Dust Tree (Build Tool)\nwait 0.1\npoint 1 0 -1\npress left\npress right\nwait 4");
		Assert.Equal(Step(5), Message());
		Play("key Space\nclick Road (Build Tool)\nwait 0.1\npoint 0 1 -1\npress left\npress right\nwait 4");
		Assert.Equal(Step(6), Message());
		Run("key Space");
		// Closing milestone 6 sets the game speed to Fast.
		Assert.Equal(GameSpeed.Fast, GameSession.Instance.GameSpeed);
		AssertNoErrors();
	}

	[Theory]
	[InlineData(8)]
	[InlineData(15)]
	[InlineData(17)]
	[InlineData(20)]
	public void ClosingAMilestoneRunsItsEndAction(int milestone)
	{
		StartNewGame(tutorial: true);
		// Jumps straight to the milestone; the wait lets it show.
		SetField(TutorialManager.Instance, "_tutorialStepIndex", milestone);
		Run("wait 3");
		Assert.Equal(Step(milestone), Message());
		Run("click CloseTutorialButton", "wait 5");
		switch (milestone)
		{
			case 8:
				Assert.Equal(5, ScoutManager.Instance.NumIslandsInPool);
				// Milestone 8 fills the pool and ends the pool's tutorial mode.
				Assert.False(ScoutManager.Instance.IsInTutorialMode);
				break;
			case 15:
				Assert.True(UIManager.Instance.TechTreePanel.IsShowing);
				break;
			case 17:
				Assert.Equal(3, BuildingManager.Instance.GetBuildings<Monolith>().Length);
				// Milestone 17 leaves three Zardims, with stability below 20 × 60 − 4 = 1196 s.
				Assert.True(MonolithManager.Instance.StabilityTimeRemaining < 20 * 60 - 4);
				break;
			default:
				// Closing the last milestone moves the index past it and leaves no panel.
				Assert.Equal(21, TutorialManager.Instance.TutorialStepIndex);
				Assert.Equal("", Message());
				break;
		}
		AssertNoErrors();
	}

	[Fact]
	public void HelpAndZardimButtonsPageThroughAllMessagesOutsideTheTutorial()
	{
		StartNewGame();
		string screen = Run("click AdvisorButton", "show");
		Assert.Contains(Text + Step(0), screen);
		// The first page has no Previous button.
		Assert.DoesNotContain("PreviousPageButton", screen);
		screen = Run("click NextPageButton", "click NextPageButton", "click PreviousPageButton", "show");
		Assert.Contains(Text + Step(1), screen);
		Assert.Contains("PreviousPageButton/Text: Previous", screen);
		Assert.Contains("NextPageButton/Text: Next", screen);
		for (int i = 0; i < 19; i++)
		{
			Run("click NextPageButton");
		}
		screen = Run("show");
		// From page 1, nineteen Next clicks reach page 20, the last, which has no Next button.
		Assert.Contains(Text + Step(20), screen);
		Assert.DoesNotContain("NextPageButton", screen);
		Run("click CloseTutorialButton", "click MonolithDisplayButton");
		// The Zardim button opens the pages at the first message.
		Assert.Equal(Step(0), Message());
		Run("key Space", "point 0 0 0", "press left");
		Assert.Contains("InfoPanel/Name: Collegium", Run("show"));
		AssertNoErrors();
	}

	[Fact]
	public void PagesOpenedDuringTheTutorialNeitherStallItNorLoseAMessage()
	{
		StartNewGame(tutorial: true);
		UIManager.Instance.ShowHUDElement(HUDElement.Advisor);
		Run("wait 3");
		Assert.Equal(Step(0), Message());
		Run("click CloseTutorialButton", "wait 4");
		Assert.Equal(Step(1), Message());
		string screen = Run("key Space", "click AdvisorButton", "show");
		Assert.Contains(Text + Step(1), screen);
		// While the tutorial runs, paging stops at the milestone reached, so there is no Next
		// button.
		Assert.DoesNotContain("NextPageButton", screen);
		Run("click PreviousPageButton");
		Assert.Equal(Step(0), Message());
		Run("click CloseTutorialButton");
		Play(PlaceTutorialIsland);
		// Paging back did not stall the tutorial: placing the island still reaches milestone 2.
		Assert.Equal(Step(2), Message());
		AssertNoErrors();
	}

	[Fact]
	public void LoadingATutorialGameNeitherRepeatsNorSkipsAMilestone()
	{
		StartNewGame(tutorial: true);
		SetField(TutorialManager.Instance, "_tutorialStepIndex", 8);
		Run("wait 3", "key Space", "wait 1");
		SaveSystem.SaveGameToFile("Slot1", false);
		SceneLoader.Instance.LoadSceneFromSaveFile("Slot1", false);
		Run("wait 5");
		Assert.Equal("", Message());
		// Milestone 8 was closed before saving, so the load resumes at 9 with the panel shut and
		// milestone 8's pool and HUD effects kept.
		Assert.Equal(9, TutorialManager.Instance.TutorialStepIndex);
		Assert.Equal(5, ScoutManager.Instance.NumIslandsInPool);
		Assert.Contains("Toolbar/IslandDisplayButton/Text: Islands", Run("show"));
		AssertNoErrors();
	}

	[Fact]
	public void AdvisorPanelShowsTheAdviceThatAppliesTheTimerAndTheZardims()
	{
		StartNewGame();
		string screen = Run("click AdvisorPanelButton", "show");
		Assert.Contains("AdvisorPanel/Advice: " + HostData.Advice[(int)AdviceMilestone.PlaceStartingIslands], screen);
		// Only the prefix is checked, since a few seconds have passed from 20:00.
		Assert.Contains("Zardims/CrumbleTimer: 19:5", screen);
		Assert.Contains("Zardims/ActivatedZardims: 0/10", screen);
		Play("click CloseButton\nclick IslandDisplayButton\nwait 0.1\nclick Island Tool(Clone)\npoint 0 -20 20\npress left\nclick AdvisorPanelButton");
		// Placing the first island moves the advice on to building a dust tree.
		Assert.Contains("AdvisorPanel/Advice: " + HostData.Advice[(int)AdviceMilestone.BuildDustTree], Run("show"));
		SetField(MonolithManager.Instance, "_stabilityTimeRemaining", 60f);
		screen = Run("click CloseButton", "click AdvisorPanelButton", "show");
		Assert.Contains("AdvisorPanel/Advice: " + HostData.Advice[(int)AdviceMilestone.ConnectMonolithUrgent], screen);
		// With 60 s left the advice turns urgent and the timer reads under a minute.
		Assert.Contains("Zardims/CrumbleTimer: 0:5", screen);
		AssertNoErrors();
	}
}
