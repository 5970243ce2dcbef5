/*
 * Drive the game through the test host's text commands (click, point, press, wait, show, map),
 * then check the screen dump, the map, the matter count and the game's manager singletons. Every
 * test first calls Open, which starts a new game with 100 matter and opens one build category.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Building and destroying from the toolbar on the starting island: Collegium at 0,0,0, Pasture at
// -1,1,0, Dust Fields at -1,0,1 and 1,0,-1, Plains at 0,1,-1, 0,-1,1 and 1,-1,0.
public class BuildingTests : GameTest
{
	private const string DustTreeTool = "click Dust Tree (Build Tool)";

	/// <summary>
	/// Returns T from the building on that tile or from the building's children, or null when the
	/// tile has no building.
	/// </summary>
	private static T At<T>(int x, int y, int z) where T : Component
	{
		Tile tile = TileManager.Instance.GetTileAtPosition(new HexCoordinate(x, y, z));
		return tile.HasBuilding ? tile.Building.GetComponentInChildren<T>() : null;
	}

	/// <summary>
	/// Starts a new game, opens a category (resources by default), runs 0.1 s and returns the show
	/// dump listing its tools.
	/// </summary>
	private string Open(string category = "ResourcesButton")
	{
		StartNewGame();
		return Run("click " + category, "wait 0.1", "show");
	}

	[Fact]
	public void CategoryButtonShowsBuildToolsAndToolShowsItsBuildingInInfoPanel()
	{
		string tools = Open();
		// Each tool's Text holds its cost: 20 for Dust Tree and 25 for Fruit Tree.
		Assert.Contains("Tools/Dust Tree (Build Tool)/Text: 20", tools);
		Assert.Contains("Tools/Fruit Tree (Build Tool)/Text: 25", tools);
		Assert.DoesNotContain("House (Build Tool)", tools);

		string screen = Run(DustTreeTool, "show");
		Assert.Contains("InfoPanel/Description: Grows Dust on Dust Fields, which it slowly uses up.", screen);
		Assert.Contains("Capabilities/Capability(Clone): • Produces", screen);
		Assert.Contains("Capabilities/Capability(Clone): • Must be built on", screen);

		Assert.DoesNotContain("Dust Tree (Build Tool)", Run("click ResourcesButton", "wait 0.1", "show"));
		AssertNoErrors();
	}

	[Fact]
	public void BuildToolPlacesBuildingOnValidTileOnlyAndPaysItsCost()
	{
		Open();
		// 0,1,-1 is Plains, so one guide appears showing the Dust Fields sprite the tree needs,
		// and the press there builds nothing.
		Run(DustTreeTool, "point 0 1 -1");
		PlacementGuideDisplay guide = UIManager.Instance.PlacementGuideDisplays[0];
		Assert.Equal(1, UIManager.Instance.PlacementGuideDisplays.ElementCount);
		Assert.Equal("DustFields", guide.GetComponentsInChildren<Image>()[0].sprite.name);

		Run("press left");
		Assert.Equal(100, Matter);
		Assert.DoesNotContain("Dust Tree", Player.Map());

		// On Dust Fields no guide shows, and the build costs 20: 100 - 20 = 80.
		Run("point -1 0 1");
		Assert.Equal(0, UIManager.Instance.PlacementGuideDisplays.ElementCount);
		string screen = Run("press left", "show", "map");
		Assert.Equal(80, Matter);
		Assert.Contains("Floating Text(Clone): -20 Matter", screen);
		Assert.Contains("-1,0,1 DustFields Dust Tree", screen);

		// 80 - 70 = 10 is below the cost of 20, so on the other Dust Field a guide shows,
		// MatterText turns from white and nothing is built.
		global::Player.Instance.TrySpendMatter(70);
		Text matterText = Player.Find("MatterText").GetComponent<Text>();
		Run("wait 2", "point 1 0 -1");
		Assert.Equal(1, UIManager.Instance.PlacementGuideDisplays.ElementCount);
		Run("press left");
		Assert.NotEqual(Color.white, matterText.color);
		Assert.Equal(10, Matter);
		Assert.Contains("1,0,-1 DustFields\n", Player.Map());
		AssertNoErrors();
	}

	[Fact]
	public void RoadSpritesLinkToNeighbouringRoadsAndBuildings()
	{
		Open();
		Run(DustTreeTool, "point -1 0 1", "press left", "click Road (Build Tool)", "point -1 1 0", "press left", "point 0 1 -1", "press left", "wait 0.1");
		Assert.Contains("-1,1,0 Pasture Road", Player.Map());

		HexCoordinate road = new HexCoordinate(-1, 1, 0);
		HexCoordinate[] around = road.GetNeighbours();
		SpriteRenderer[] sprites = At<RoadSprite>(-1, 1, 0).GetComponentsInChildren<SpriteRenderer>();
		// Sprites are named by kind plus the neighbour's index in GetNeighbours order. Roads and
		// the Collegium get Road sprites, the Dust Tree gets a Link sprite, and Alone stays off.
		Func<string, HexCoordinate, bool> shows = (kind, c) => Array.Find(sprites, s => s.name == kind + Array.IndexOf(around, c)).enabled;
		Assert.True(shows("Road", new HexCoordinate(0, 0, 0)));
		Assert.True(shows("Road", new HexCoordinate(0, 1, -1)));
		Assert.True(shows("Link", new HexCoordinate(-1, 0, 1)));
		Assert.False(shows("Road", new HexCoordinate(-1, 0, 1)));
		Assert.False(Array.Find(sprites, s => s.name == "Alone").enabled);
		AssertNoErrors();
	}

	[Fact]
	public void BuildingKeepsItsRoadLinkWhenAnotherRoadIsDestroyed()
	{
		Open();
		Run(DustTreeTool, "point -1 0 1", "press left", "click Road (Build Tool)", "point -1 1 0", "press left", "point 0 -1 1", "press left");
		// True when any Link sprite of that road is on. Both roads touch the tree, but only
		// -1,1,0, built first, links to it; the link moves to 0,-1,1 only once -1,1,0 is
		// destroyed.
		Func<int, int, int, bool> linked = (x, y, z) => Array.Exists(At<RoadSprite>(x, y, z).GetComponentsInChildren<SpriteRenderer>(), s => s.name.StartsWith("Link") && s.enabled);
		Assert.True(linked(-1, 1, 0));
		Assert.False(linked(0, -1, 1));
		Run("click DestroyTool", "point 0 -1 1", "press left", "wait 0.1");
		Assert.True(linked(-1, 1, 0));
		Run("point 0 -1 1", "click Road (Build Tool)", "press left", "click DestroyTool", "point -1 1 0", "press left", "wait 0.1");
		Assert.True(linked(0, -1, 1));
		AssertNoErrors();
	}

	[Fact]
	public void DestroyToolRefundsHalfButSparesCollegiumAndZardims()
	{
		Open();
		// Destroying refunds half the cost of 20: 80 + 10 = 90.
		Run(DustTreeTool, "point -1 0 1", "press left", "click DestroyTool", "point -1 0 1");
		string screen = Run("press left", "show", "map");
		Assert.Equal(90, Matter);
		Assert.Contains("Floating Text(Clone): +10 Matter", screen);
		Assert.Contains("-1,0,1 DustFields\n", screen);

		// Presses on the Collegium and on a Zardim (read from the first Monolith) destroy nothing
		// and refund nothing, so matter stays at 90.
		HexCoordinate zardim = BuildingManager.Instance.GetBuildings<Monolith>()[0].Tile.Coordinate;
		Run("point 0 0 0", "press left", "point " + zardim.X + " " + zardim.Y + " " + zardim.Z, "press left");
		Assert.Equal(90, Matter);
		Assert.NotNull(At<Capital>(0, 0, 0));
		Assert.Equal(3, BuildingManager.Instance.GetBuildings<Monolith>().Length);
		AssertNoErrors();
	}

	[Theory]
	[InlineData("press right", false)]
	[InlineData("key Escape", true)]
	public void RightClickOrEscapeCancelsTool(string cancel, bool pauseMenuShows)
	{
		// A right press cancels the tool without the pause menu, and Escape cancels it with the
		// menu; after either, a left press on the Dust Field builds nothing.
		Open();
		Run(DustTreeTool, "point -1 0 1", cancel);
		Assert.False(UIManager.Instance.IsAnyToolSelected);
		Assert.Equal(pauseMenuShows, MenuManager.Instance.IsMenuShowing);
		Assert.DoesNotContain("InfoPanel/", Run("show"));
		Run("press left");
		Assert.Equal(100, Matter);
	}

	[Fact]
	public void RightClickClearsSelectionAndClosesCategory()
	{
		Open();
		// A right press after selecting the Collegium clears the selection and closes the
		// category.
		Assert.Contains("Collegium", Run("point 0 0 0", "press left", "show"));
		string screen = Run("press right", "show");
		Assert.False(UIManager.Instance.IsAnyObjectSelected);
		Assert.DoesNotContain("Collegium", screen);
		Assert.DoesNotContain("Build Tool)/Text: 20", screen);
	}
}
