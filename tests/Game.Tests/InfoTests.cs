/*
 * Checks what the interface shows in a new game: the info panel and its tabs for the Collegium,
 * buildings, the Zardim and tools, tooltips and their delay, building status icons, stacked and
 * prioritised notifications, the overview's figures, tile colour visualisations and service
 * overlays, and hiding the whole interface. Screens come from the script's show command. Colours,
 * notification counts and overlay lists are read straight off scene objects. A tile's colour is
 * that of the last sprite renderer under its sprite, and white means untinted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// What the player sees: info panel, tooltips, status icons, notifications, overview, visualizations, overlays, hiding the UI.
public class InfoTests : GameTest
{
	private static string[] StatusIcons()
	{
		// Tooltip texts of the status icons in the display's child order, so the expected array
		// fixes the order as well as the set.
		return UIManager.Instance.BuildingStatusDisplay.GetComponentsInChildren<Tooltip>().Select(t => t.Text).ToArray();
	}

	// Tile top sprite colour.
	private static Color TileColour(int x, int y, int z)
	{
		return TileManager.Instance.GetTileAtPosition(new HexCoordinate(x, y, z)).TileSprite.GetComponentsInChildren<SpriteRenderer>().Last().color;
	}

	[Fact]
	public void SelectingTheCollegiumAndABuildingShowsTheirInfoPanels()
	{
		StartNewGame();
		Build("Resources", "Dust Tree", "-1 0 1");
		string capital = Run("point 0 0 0", "press left", "show");
		Assert.Contains("InfoPanel/Name: Collegium", capital);
		Assert.Contains("InfoPanel/Description: The Collegium: workers live here", capital);
		Assert.Contains("Capabilities/Capability(Clone): • Houses Worker", capital);
		Assert.Contains("InfoPanel/StatsTabButton/Text: S", capital);
		// The Zardim tab button appears only for a Zardim.
		Assert.DoesNotContain("ZardimTabButton", capital);
		// Selecting the tree replaces the Collegium in the panel, and clicking S opens its stats
		// page.
		string tree = Run("point -1 0 1", "press left", "wait 1.5", "click S", "show");
		Assert.Contains("InfoPanel/Name: Dust Tree", tree);
		Assert.Contains("InfoPanel/Description: Grows Dust on Dust Fields", tree);
		Assert.Contains("StatsPage/Stat(Clone): Efficiency: 100 %", tree);
		Assert.Contains("StatsPage/Stat(Clone): Dust Remaining: 20", tree);
		// Nothing from the Collegium lingers in the tree's panel.
		Assert.DoesNotContain("Collegium", tree);
		// A right press deselects, and the panel prints nothing more.
		Assert.DoesNotContain("InfoPanel/", Run("press right", "show"));
		AssertNoErrors();
	}

	[Fact]
	public void InfoPanelShowsOnlyTheTabsThatApply()
	{
		StartNewGame();
		Building zardim = BuildingManager.Instance.GetBuildings<Monolith>()[0];
		// The Zardim is found from its world position; pointing at that hex lets the left press
		// select it.
		Player.Point(HexCoordinate.FromCartesian(zardim.transform.position));
		string screen = Run("press left", "click Z", "show");
		Assert.Contains("InfoPanel/StatsTabButton/Text: S", screen);
		Assert.Contains("InfoPanel/ZardimTabButton/Text: Z", screen);
		Assert.Contains("ZardimPage/ZardimSection/NotActivated/ActivateZardimButton/Text: Activate", screen);
		// A tool's panel has only an info tab, with no stats tab.
		screen = Run("press right", "click Destroy", "show");
		Assert.Contains("InfoPanel/Name: Destroy Tool", screen);
		Assert.Contains("InfoPanel/InfoTabButton/Text: I", screen);
		Assert.DoesNotContain("StatsTabButton", screen);
		AssertNoErrors();
	}

	[Fact]
	public void TooltipShowsAfterTheDelayAndLeavingOrClickingClearsIt()
	{
		StartNewGame();
		// The tooltip is not there at once but shows once the hover has lasted 0.3 s.
		Assert.DoesNotContain("TooltipText", Run("hover Destroy", "show"));
		Assert.Contains("TooltipContainer/TooltipText: Destroy buildings", Run("wait 0.3", "show"));
		// Moving the pointer away clears the tooltip, and so does a click below.
		Assert.DoesNotContain("TooltipText", Run("point 0 0 0", "show"));
		Assert.Contains("TooltipText: Build Road (2 Matter)", Run("hover Road", "wait 0.3", "show"));
		Assert.DoesNotContain("TooltipText", Run("press left", "show"));
		AssertNoErrors();
	}

	[Fact]
	public void StatusIconsShowEachConditionThatHolds()
	{
		StartNewGame();
		Build("Resources", "Mineral Tree", "0 -1 1");
		global::Player.Instance.GainMatter(100);
		BuildingManager.Instance.AddAvailableBuilding(BuildingManager.Instance.GetBuildingPrefab<Laboratory>());
		Build("Society", "Laboratory", "1 -1 0");
		// Both buildings' unmet conditions appear, one icon each.
		Assert.Equal(new[] { "No neighbouring mountains tiles", "Not connected to anything that makes Refined Dust", "Not in range of power service" }, StatusIcons());
		AssertNoErrors();
	}

	[Fact]
	public void NotificationsStackExpireMoveTheCameraAndDismiss()
	{
		StartNewGame();
		global::Player.Instance.UnlockAbility(Ability.DeveloperCheats);
		// With cheats on, each M press raises a Zardim Found notification.
		Run("key M", "key M", "wait 1");
		Notification[] shown = UIManager.Instance.NotificationDisplay.GetComponentsInChildren<Notification>();
		Assert.Equal(2, shown.Length);
		Assert.Contains("NotificationDisplay/Notification(Clone)/Text: Zardim Found", Run("show"));
		// The first one sits more than 40 units above the second, so they stack instead of
		// overlapping.
		Assert.True(shown[0].transform.localPosition.y > shown[1].transform.localPosition.y + 40f);

		// #2 picks the second button with that name. Clicking it moves the camera to the last
		// building in AllBuildings, compared in x and y only.
		Run("click Zardim Found#2", "wait 3");
		Vector3 zardim = BuildingManager.Instance.AllBuildings.Last().transform.position;
		Assert.True(Vector2.Distance(GameCamera.Instance.transform.position, zardim) < 0.2f);

		// A right press on the hovered notification dismisses it, leaving one; the other expires
		// within the next 4 s.
		Run("hover Notification(Clone)", "press right", "wait 1");
		Assert.Single(UIManager.Instance.NotificationDisplay.GetComponentsInChildren<Notification>());
		Run("wait 4");
		Assert.DoesNotContain("Zardim Found", Run("show"));
		AssertNoErrors();
	}

	[Fact]
	public void NotificationsExpireByPriorityAndTheOldestMakesRoom()
	{
		StartNewGame();
		UIManager.Instance.ShowNotification("Urgent news", NotificationPriority.Urgent);
		// Nine notifications arrive at once. After a second the urgent one, the oldest, is gone
		// while News 8 shows, so the oldest gives way even when urgent.
		for (int i = 1; i <= 8; i++)
		{
			UIManager.Instance.ShowNotification("News " + i, NotificationPriority.Informative);
		}
		string screen = Run("wait 1", "show");
		Assert.DoesNotContain("Urgent news", screen);
		Assert.Contains("Text: News 8", screen);
		UIManager.Instance.ShowNotification("Urgent news", NotificationPriority.Urgent);
		// The tech tree stays open while the next notice arrives and through 6 s. After it closes,
		// neither that notice nor News 8 shows, but the newer urgent one still does.
		Run("key T");
		UIManager.Instance.ShowNotification("Behind a popup", NotificationPriority.Informative);
		Run("wait 6", "key T");
		screen = Run("show");
		Assert.DoesNotContain("Behind a popup", screen);
		Assert.DoesNotContain("News 8", screen);
		Assert.Contains("Text: Urgent news", screen);
		// The urgent notice also goes, by 13 s after it was raised.
		Assert.DoesNotContain("Urgent news", Run("wait 7", "show"));
		AssertNoErrors();
	}

	[Fact]
	public void OverviewShowsLiveWorkerAndCommodityFigures()
	{
		StartNewGame();
		Assert.Contains("WorkersTab/TotalWorker: 1", Run("click Overview", "wait 0.5", "show"));
		Run("click Close");
		Build("Resources", "Dust Tree", "-1 0 1");
		// The tree's history and the kingdom's both sample every second after a random start of up to a second: by 2 s the
		// kingdom has sampled the tree's first samples
		string commodities = Run("click Overview", "click Commodities", "wait 2.5", "show");
		Assert.DoesNotContain("WorkersTab", commodities);
		// Keeps the first eight commodity column lines, which are Dust's figures, and only the
		// text after the last '/'.
		string[] dust = commodities.Split('\n').Where(l => l.Contains("Commodity Column(Clone)/")).Take(8).Select(l => l.Split('/').Last()).ToArray();
		Assert.Equal(new[] { "numProducers: 1", "numConsumers: 0", "avgProductionTime: 30s", "avgConsumerWaitTime: 0s", "avgWorkerWaitTime: 0s",
			"avgTravelDistance: 0", "avgProducerUptime: 100 %", "avgConsumerUptime: 0 %" }, dust);
		AssertNoErrors();
	}

	[Fact]
	public void VisualizationColoursTilesAndNoneClearsIt()
	{
		StartNewGame();
		Build("Resources", "Dust Tree", "-1 0 1");
		// Dropdown index 1 is Tile Health, 5 is Dust and 0 is none.
		Assert.Contains("SelectedVisualizationDisplay/Name: Tile Health", Run("choose VisualizationDropdown 1", "wait 0.1", "show"));
		Assert.NotEqual(Color.white, TileColour(-1, 0, 1));
		Assert.Contains("SelectedVisualizationDisplay/Name: Dust", Run("choose VisualizationDropdown 5", "wait 0.1", "show"));
		// Under the Dust view a plains tile turns grey.
		Assert.Equal(Color.gray, TileColour(1, -1, 0));
		Assert.DoesNotContain("SelectedVisualizationDisplay", Run("choose VisualizationDropdown 0", "show"));
		Assert.Equal(Color.white, TileColour(1, -1, 0));
		AssertNoErrors();
	}

	[Fact]
	public void ServiceBuildingAndItsToolShowTheServiceOverlayAndRadius()
	{
		StartNewGame();
		BuildingManager.Instance.AddAvailableBuilding(BuildingManager.Instance.GetBuildingPrefab<WellTree>());
		Build("Services", "Well Tree", "1 -1 0");
		// The Well Tree's service overlay tints tiles only while the tree is selected.
		Assert.Equal(Color.white, TileColour(0, 0, 0));
		Run("point 1 -1 0", "press left");
		Assert.NotEqual(Color.white, TileColour(0, 0, 0));
		Assert.NotEqual(Color.white, TileColour(-1, 1, 0));
		Run("press right");
		Assert.Equal(Color.white, TileColour(0, 0, 0));

		OverlayRenderer overlays = GameCamera.Instance.GetComponentInChildren<OverlayRenderer>();
		// The private per-layer overlay lists, read by reflection once; the asserts below read
		// these same list objects after each step.
		var layers = (System.Collections.Generic.List<OverlayRegion>[])typeof(OverlayRenderer).GetField("_visibleOverlays", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(overlays);
		Run("click ServicesButton", "wait 0.2", "click Well Tree (Build Tool)", "point 0 -1 1");
		Assert.NotEqual(Color.white, TileColour(0, 0, 0));
		// Holding the Well Tree tool over a hex previews one service overlay and one construction
		// radius; the right press that cancels the tool empties both.
		Assert.Single(layers[(int)OverlayLayer.Service]);
		Assert.Single(layers[(int)OverlayLayer.ConstrucionRadius]);
		Run("press right");
		Assert.Equal(Color.white, TileColour(0, 0, 0));
		Assert.Empty(layers[(int)OverlayLayer.Service]);
		Assert.Empty(layers[(int)OverlayLayer.ConstrucionRadius]);
		AssertNoErrors();
	}

	[Fact]
	public void UHidesAndShowsTheWholeUi()
	{
		StartNewGame();
		// While hidden, show prints nothing at all.
		Assert.Equal(string.Empty, Run("key U", "show"));
		Assert.Contains("ResourceDisplay/MatterText: 100", Run("key U", "show"));
	}
}
