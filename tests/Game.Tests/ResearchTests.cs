/*
 * Exercises the tech tree and research: the panel's contents and four ways to close it, hovering
 * and clicking technologies, science from a supplied Alchemist finishing a research, the effect of
 * each kind of unlock, and how a technology's dependency type decides when it becomes available.
 * Technologies are found by GameObject name. Research starts one and pays its whole ScienceCost at
 * once, without any producer.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class ResearchTests : GameTest
{
	private static Technology Tech(string name)
	{
		return Object.FindObjectsOfType<Technology>().First(t => t.name == name);
	}

	private static bool TreeOpen { get { return UIManager.Instance.TechTreePanel.gameObject.activeSelf; } }

	// The player researches `name` to the end, as science producers do.
	private static void Research(string name)
	{
		TechManager.Instance.StartResearch(Tech(name));
		TechManager.Instance.GainScience(Tech(name).ScienceCost);
	}

	[Fact]
	public void TechTreeOpensListsEveryTechnologyAndClosesFourWays()
	{
		StartNewGame();
		string screen = Run("key T", "wait 0.1", "show");
		TechTree tree = TechTree.Instance;
		for (int i = 0; i < tree.NumTechnologies; i++)
		{
			Technology tech = tree.GetTechnology(i);
			// Each technology prints its name and its cost, shown as the time string of
			// ScienceCost × 60.
			Assert.Contains("/Text: " + tech.name + "\n", screen);
			Assert.Contains("/Cost: (" + StringUtils.GetTimeString(tech.ScienceCost * 60f) + ")", screen);
		}
		Assert.DoesNotContain("!<", screen);
		TechnologyButton[] buttons = Object.FindObjectsOfType<TechnologyButton>();
		Assert.Equal(tree.NumTechnologies, buttons.Length);
		Image background = buttons.First(b => b.GetComponentInChildren<Text>().text == "Quick Scouting").GetComponentsInChildren<Image>().First(i => i.name == "Icon Background");
		// A technology of type Ability uses the Ability colour for its icon background.
		Assert.Equal(HostData.TechTypeColours[(int)TechnologyType.Ability], background.color);
		UILineRenderer[] lines = UIManager.Instance.TechTreePanel.DependencyLineParent.GetComponentsInChildren<UILineRenderer>();
		// One dependency line per dependency across all technologies, each drawn with 5 points.
		Assert.Equal(Enumerable.Range(0, tree.NumTechnologies).Sum(i => tree.GetTechnology(i).NumDependencies), lines.Length);
		Assert.All(lines, l => Assert.Equal(5, l.Points.Length));

		// Each closing way is tried with the tree open, and the button then reopens the tree for
		// the next one.
		foreach (string close in new[] { "key T", "key Escape", "press right", "click CloseButton" })
		{
			Assert.True(TreeOpen);
			Run(close);
			Assert.False(TreeOpen);
			Run("click TechTreeButton");
		}
		AssertNoErrors();
	}

	[Fact]
	public void HoveringDescribesATechnologyAndClickingStartsItsResearch()
	{
		StartNewGame();
		string screen = Run("key T", "hover Goop Distillery", "show");
		Assert.Contains("TechTreePanel/TechnologyDescription: Distils Goop into Distilled Goop.", screen);
		Assert.Contains("TechTreePanel/Capabilities/Capability(Clone): • Consumes", screen);
		Assert.Contains("TechTreePanel/Capabilities/Capability(Clone): • Produces", screen);

		// Fertilizer is not yet available, so clicking it starts nothing.
		Run("click Fertilizer");
		Assert.False(TechManager.Instance.IsCurrentlyResearching);
		// Hovering shows the description, clicking starts the research, and the current-research
		// tooltip shows it from 0.
		screen = Run("hover Zardim Scouting", "click Zardim Scouting", "hover CurrentResearchButton", "wait 1", "show");
		Assert.Contains("TechTreePanel/TechnologyDescription: Send scouts to search for Zardims.", screen);
		Assert.Contains("TooltipText: Current Research: Zardim Scouting (0", screen);
		Assert.Same(Tech("Zardim Scouting"), TechManager.Instance.CurrentResearch);
		AssertNoErrors();
	}

	[Fact]
	public void SuppliedAlchemistCompletesResearchAndTheBuildingReachesTheToolbar()
	{
		StartNewGame();
		// A Goop Tree, an Alchemist and a road at 1,0,-1 bordering both. The script then picks
		// Matter Silo research and runs at fastest speed.
		Run("click ResourcesButton", "wait 0.2", "click Goop Tree (Build Tool)", "point 1 -1 0", "press left", "press right",
			"click SocietyButton", "wait 0.2", "click Alchemist (Build Tool)", "point 0 1 -1", "press left", "press right",
			"click Road (Build Tool)", "point 1 0 -1", "press left", "press right", "key T", "click Matter Silo", "key T", "click FastestSpeedButton", "wait 15");
		// By 15 s the supplied Alchemist gives a research rate of 1.
		Assert.Equal(1, TechManager.Instance.CurrentResearchRate);
		string screen = Run("wait 30", "show");
		Assert.Contains("ResearchCompletePanel/Name: Matter Silo", screen);
		Assert.Contains("ResearchCompletePanel/Description: Stores 50 more Matter.", screen);
		screen = Run("click CloseButton", "click ServicesButton", "wait 0.2", "show");
		// The researched silo now sits in the Services toolbar, its tool showing 50.
		Assert.Contains("/Matter Silo (Build Tool)/Text: 50", screen);
		Assert.False(TechManager.Instance.IsCurrentlyResearching);
		Assert.Equal(1, TechManager.Instance.NumResearchedTechnologies);
		AssertNoErrors();
	}

	[Fact]
	public void EachKindOfUnlockAppliesAndAnOpenPanelGetsANotification()
	{
		StartNewGame();
		FieldInfo monoliths = typeof(MonolithManager).GetField("_monolithPrefabs", BindingFlags.NonPublic | BindingFlags.Instance);
		// Counted before researching, so the +2 below comes only from these unlocks.
		int discardable = ScoutManager.Instance.NumDiscardableTiles;
		Run("key T");
		foreach (string name in new[] { "Quick Scouting", "Single Tile Scouting", "Zardim Scouting", "Bulk Scouting I", "Dust Refinery", "Advanced Dust Zardim" })
		{
			Research(name);
		}
		// Ability unlocks turn player abilities on, and scouting unlocks add discardable tiles.
		// The Zardim unlock adds an advanced Dust Zardim to the private prefab list, read by
		// reflection.
		Assert.True(new[] { Ability.QuickScouting, Ability.SingleTileScouting, Ability.MonolithScouting }.All(global::Player.Instance.IsAbilityUnlocked));
		Assert.Equal(discardable + 2, ScoutManager.Instance.NumDiscardableTiles);
		Assert.Contains((GameObject[])monoliths.GetValue(MonolithManager.Instance), m => m.GetComponent<AdvancedDustProductionMonolith>() != null);
		// With the tree open, completion shows no panel; closing the tree reveals a Research
		// Complete notification.
		Assert.False(UIManager.Instance.ResearchCompletePanel.gameObject.activeSelf);
		string screen = Run("key T", "show");
		Assert.Contains(": Research Complete", screen);
		AssertNoErrors();
	}

	[Theory]
	[InlineData(DependencyType.RequiresAll, false, true)]
	[InlineData(DependencyType.RequiresOne, true, true)]
	public void DependencyTypeDecidesWhenATechnologyIsAvailable(DependencyType rule, bool afterOne, bool afterBoth)
	{
		StartNewGame();
		// Sets the Laboratory's private dependency rule to the row's value.
		Technology laboratory = Tech("Laboratory").Set("_dependencyType", rule);
		Assert.True(Tech("Matter Silo").IsUnlocked());
		Assert.False(laboratory.IsUnlocked());
		// RequiresOne makes the Laboratory available after the first finished prerequisite;
		// RequiresAll waits until all three have finished.
		Tech("Mineral Smelter").CompleteResearch();
		Assert.Equal(afterOne, laboratory.IsUnlocked());
		Tech("Goop Distillery").CompleteResearch();
		Tech("Power Plant").CompleteResearch();
		Assert.Equal(afterBoth, laboratory.IsUnlocked());
	}
}
