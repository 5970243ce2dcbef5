/*
 * Drives a new game through script commands to check island scouting: scouts leaving after
 * placements, the pool refilling to five islands, the panel's text, quick and special scouting
 * unlocked by research, placing pool islands rotated or over land, and discardable tiles across a
 * save and load. Cells and Target predict which world cells a pool island would cover. A test can
 * then pick a pointer cell with a chosen number of land overlaps and compare the "map" dump with
 * that prediction. Six tests open the panel first so the island tools can be clicked. The last two
 * tests check hex arithmetic and island shape without the UI.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoutingTests : GameTest
{
	/// <summary>
	/// Read again on each access, so it always follows the scout manager of whatever game is loaded
	/// at that moment.
	/// </summary>
	private static ScoutManager Scouts { get { return ScoutManager.Instance; } }

	// A new game with the scouting panel open and the pool's tools clickable.
	private void OpenPanel()
	{
		StartNewGame();
		// The same button also closes the panel, as ScoutsFlyOutAndFillThePool and
		// PanelListsPoolIslandsAndProgress rely on.
		Run("click IslandDisplayButton", "wait 0.2");
	}

	// World cells of pool island `index` with the pointer at `at`, turned `turns` × 60° clockwise.
	private static Dictionary<HexCoordinate, TileType> Cells(int index, HexCoordinate at, int turns = 0)
	{
		Island island = Scouts.GetIslandFromPool(index);
		HexCoordinate centre = island.GetCenter();
		// Each island-local coordinate is shifted so the island centre lands on `at`, then turned
		// about `at`. For example, local (1,-1,0) with centre (0,0,0) and at (2,-1,-1) gives
		// (3,-2,-1) before rotation. Values are the island's tile types, and ToDictionary throws
		// if two tiles land on one cell.
		return Enumerable.Range(0, island.NumTiles).ToDictionary(i => (at + island.GetCoordinate(i) - centre).RotatedAround(at, turns), island.GetTileType);
	}

	// A pointer cell within 4 hexes of the Collegium where exactly `overlaps` cells of pool island 0 fall on land.
	private static HexCoordinate Target(int overlaps, int turns = 0)
	{
		// Candidates are tried in GetCoordinatesInRadius order and the first one passing both
		// checks wins. Cells is rebuilt for each check. First throws when no cell in the radius
		// fits, so a test fails here rather than at placement.
		return new HexCoordinate().GetCoordinatesInRadius(4).First(at => Cells(0, at, turns).Keys.All(TileManager.Instance.IsPositionValid)
			&& Cells(0, at, turns).Keys.Count(c => !TileManager.Instance.IsPositionEmpty(c)) == overlaps);
	}

	private string Point(HexCoordinate c)
	{
		// Builds the script's pointer command from cube coordinates, e.g. (1,0,-1) becomes "point
		// 1 0 -1".
		return "point " + c.X + " " + c.Y + " " + c.Z;
	}

	private void PlaceFirstIsland()
	{
		Run("click Island Tool(Clone)");
		// Placing removes island 0 and moves the next one up, as PlacedIslandJoinsTheWorldRotated
		// checks. Each call therefore places the current first island at a freshly computed
		// land-free spot.
		Run(Point(Target(0)), "press left", "wait 0.1");
	}

	private static void Research(params string[] names)
	{
		// Matches by GameObject name and pays each technology's full science cost directly,
		// bypassing the tech tree UI; names with no match are ignored.
		foreach (Technology tech in Object.FindObjectsOfType<Technology>().Where(t => names.Contains(t.name)))
		{
			tech.Research(tech.ScienceCost);
		}
	}

	[Fact]
	public void ScoutsFlyOutAndFillThePool()
	{
		OpenPanel();
		PlaceFirstIsland();
		PlaceFirstIsland();
		// Two placements leave room in the pool, so scouts exist straight away.
		Assert.NotEmpty(Object.FindObjectsOfType<Scout>());
		Run("click IslandDisplayButton", "click FastestSpeedButton", "wait 1");
		// One second at fastest speed leaves no Scout object, yet finds keep arriving later as
		// notifications.
		Assert.Empty(Object.FindObjectsOfType<Scout>());
		Assert.Contains("Notification(Clone)/Text: New Island Found", Run("wait 15", "show"));
		string screen = Run("wait 20", "show");
		Assert.Contains("Notification(Clone)/Text: Island Pool Full", screen);
		// The pool-full notification appears while the panel stays closed.
		Assert.DoesNotContain("IslandDisplay/", screen);
		// Clicking the notification reopens the panel, now back at five of five.
		Assert.Contains("IslandDisplay/Pool: Islands: 5/5", Run("click Island Pool Full", "show"));
		AssertNoErrors();
	}

	[Fact]
	public void PanelListsPoolIslandsAndProgress()
	{
		OpenPanel();
		string screen = Run("show");
		for (int i = 0; i < 5; i++)
		{
			Island island = Scouts.GetIslandFromPool(i);
			// Every pool island has a tool whose label starts with its tile count.
			Assert.Contains("Island Tool(Clone)/Text: " + island.NumTiles + " tiles:", screen);
		}
		Assert.Contains("IslandDisplay/Pool: Islands: 5/5 (" + Scouts.GetNumTilesInPool() + " tiles)", screen);
		// With a full pool scouting idles; after one placement the status shows progress within
		// six seconds.
		Assert.Contains("IslandDisplay/Scouting: Island pool full", screen);
		PlaceFirstIsland();
		Assert.Contains("IslandDisplay/Scouting: Scouting: ", Run("wait 6", "show"));
		Assert.DoesNotContain("IslandDisplay/", Run("click IslandDisplayButton", "show"));
		AssertNoErrors();
	}

	[Fact]
	public void QuickScoutingCostsMatterAndFinishesFast()
	{
		OpenPanel();
		PlaceFirstIsland();
		Assert.Contains("QuickScoutButton/Text: (LOCKED)", Run("show"));
		Research("Quick Scouting");
		int matter = global::Player.Instance.Matter;
		Assert.Contains("QuickScoutButton/Text: Quick Scouting", Run("wait 0.1", "click QuickScoutButton", "show"));
		// Quick scouting costs exactly 30 matter and refills the pool within one second.
		Assert.Equal(matter - 30, global::Player.Instance.Matter);
		Assert.Contains("Island Pool Full", Run("wait 1", "show"));
		AssertNoErrors();
	}

	[Fact]
	public void SpecialScoutingFindsATileOrAZardimAndPauses()
	{
		OpenPanel();
		PlaceFirstIsland();
		Assert.Contains("SingleTileScoutButton/Text: (LOCKED)", Run("show"));
		Assert.Contains("MonolithScoutButton/Text: (LOCKED)", Run("show"));
		Research("Single Tile Scouting", "Zardim Scouting");
		Assert.Contains("Scouting: Special scouting: ", Run("wait 0.1", "click SingleTileScoutButton", "wait 1", "show"));
		// The pause button switches the status from special scouting back to ordinary scouting.
		Assert.Contains("Scouting: Scouting: ", Run("click SpecialScoutingPauseButton", "show"));
		Assert.True(Scouts.IsSpecialScoutingPaused);
		Run("click SpecialScoutingPauseButton", "click FastestSpeedButton", "wait 23");
		// The last pool slot, left free by the placement, is refilled by a single-tile island once
		// special scouting resumes.
		Assert.Equal(1, Scouts.GetIslandFromPool(4).NumTiles);
		Assert.Contains("Island Pool Full", Run("show"));
		int zardims = Object.FindObjectsOfType<Monolith>().Length;
		Assert.Contains("Zardim Found", Run("click MonolithScoutButton", "wait 61", "show"));
		// Zardim scouting adds exactly one Monolith within 61 seconds.
		Assert.Equal(zardims + 1, Object.FindObjectsOfType<Monolith>().Length);
		AssertNoErrors();
	}

	[Fact]
	public void PlacedIslandJoinsTheWorldRotated()
	{
		OpenPanel();
		HexCoordinate at = Target(0, 2);
		Dictionary<HexCoordinate, TileType> cells = Cells(0, at, 2);
		Island next = Scouts.GetIslandFromPool(1);
		// The key press and the button click between the two pointer moves must together give the
		// two turns the prediction used.
		Run("click Island Tool(Clone)", Point(at), "key Space", "click RotateRightButton", Point(at), "press left", "wait 0.1");
		string map = Run("map");
		foreach (KeyValuePair<HexCoordinate, TileType> cell in cells)
		{
			// The trailing newline stops a type name from matching only the start of a longer one.
			Assert.Contains(cell.Key.X + "," + cell.Key.Y + "," + cell.Key.Z + " " + cell.Value + "\n", map);
		}
		Assert.Equal(4, Scouts.NumIslandsInPool);
		// The pool shifts down rather than copying: the former second island is the same object at
		// index 0.
		Assert.Same(next, Scouts.GetIslandFromPool(0));
		// The same tool now places the next island
		PlaceFirstIsland();
		Assert.Contains("Islands: 3/5", Run("show"));
		Assert.Equal(2, Scouts.NumIslandsPlaced);
		AssertNoErrors();
	}

	[Fact]
	public void OverlappingTilesAreDiscardedForMatterOnlyOnceResearched()
	{
		OpenPanel();
		HexCoordinate at = Target(1);
		Dictionary<HexCoordinate, TileType> cells = Cells(0, at);
		string before = Run("map");
		// Without Bulk Scouting I, a placement over land does nothing: the map is unchanged and
		// the pool keeps all five islands.
		Assert.Equal(before, Run("click Island Tool(Clone)", Point(at), "press left", "wait 0.1", "map"));
		Assert.Equal(5, Scouts.NumIslandsInPool);
		Research("Bulk Scouting I");
		int matter = global::Player.Instance.Matter;
		Assert.Contains("Placement Guide(Clone)/Text: -30", Run("wait 0.1", "show"));
		string map = Run("press left", "wait 0.1", "map");
		Assert.Equal(matter - 30, global::Player.Instance.Matter);
		Assert.Equal(4, Scouts.NumIslandsInPool);
		foreach (KeyValuePair<HexCoordinate, TileType> cell in cells)
		{
			string line = cell.Key.X + "," + cell.Key.Y + "," + cell.Key.Z + " ";
			// A cell that was already land keeps its old type, so only its coordinate prefix is
			// checked; new cells must show the island's type.
			Assert.Contains(before.Contains(line) ? line : line + cell.Value, map);
		}
		// The map gains one line per island cell except the one overlapped; e.g. a seven-cell
		// island adds six lines.
		Assert.Equal(before.Split('\n').Length + cells.Count - 1, map.Split('\n').Length);
		AssertNoErrors();
	}

	[Fact]
	public void DiscardableTilesSurviveSaveAndLoad()
	{
		StartNewGame();
		Research("Bulk Scouting I");
		Run("wait 0.1");
		SaveSystem.SaveGameToFile("Slot1", false);
		SceneLoader.Instance.LoadSceneFromSaveFile("Slot1", false);
		Run("wait 3");
		// After the reload the discardable-tile count still comes out as 2.
		Assert.Equal(2, Scouts.NumDiscardableTiles);
		AssertNoErrors();
	}

	[Fact]
	public void HexCoordinatesNeighboursDistanceRotationAndCartesian()
	{
		HexCoordinate origin = new HexCoordinate(2, -5, 3);
		HexCoordinate[] ring = origin.GetNeighbours();
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(1, origin.DistanceTo(ring[i]));
			Assert.Equal((HexCoordinate.Direction)i, origin.DirectionOfNeighbor(ring[i]));
			// Turning neighbour i one step about the origin gives neighbour i+1, and minus two
			// steps undoes two; the % 6 wraps neighbour 5 round to 0.
			Assert.Equal(ring[(i + 1) % 6], ring[i].RotatedAround(origin, 1));
			Assert.Equal(ring[i], ring[(i + 2) % 6].RotatedAround(origin, -2));
			// A point nudged by (0.3, -0.2) still rounds back to the same hex.
			Assert.Equal(ring[i], HexCoordinate.FromCartesian(ring[i].GetCartesian() + new Vector2(0.3f, -0.2f)));
		}
		Assert.True(ring[0].GetCartesian().x > origin.GetCartesian().x && ring[1].GetCartesian().y < origin.GetCartesian().y);
		// Radius 2 holds 1 + 6 + 12 = 19 distinct hexes.
		Assert.Equal(19, origin.GetCoordinatesInRadius(2).Distinct().Count(c => c.DistanceTo(origin) <= 2));
		// The offset (3,-5,2) is five steps away, half of 3 + 5 + 2.
		Assert.Equal(5, origin.DistanceTo(origin + new HexCoordinate(3, -5, 2)));
	}

	[Fact]
	public void IslandsAreConnectedAndTheStartingPoolHasTheGuaranteedTiles()
	{
		StartNewGame();
		List<Island> islands = Enumerable.Range(0, 5).Select(Scouts.GetIslandFromPool).ToList();
		foreach (Island island in islands)
		{
			List<HexCoordinate> cells = Enumerable.Range(0, island.NumTiles).Select(island.GetCoordinate).ToList();
			HashSet<HexCoordinate> reached = new HashSet<HexCoordinate> { cells[0] };
			for (int k = 0; k < cells.Count; k++)
			{
				// A flood fill from the first cell, repeated once per cell; that is enough passes
				// to reach every cell of a connected island.
				reached.UnionWith(cells.Where(c => c.GetNeighbours().Any(reached.Contains)).ToList());
			}
			Assert.Equal(cells.Count, cells.Distinct().Count());
			Assert.Equal(cells.Count, reached.Count);
		}
		// Entry t is the minimum count of TileType t across the five starting islands, so types 0
		// and 5 have no minimum.
		int[] guaranteed = { 0, 2, 4, 2, 3, 0 };
		for (int t = 0; t < guaranteed.Length; t++)
		{
			Assert.True(Scouts.GetNumTilesOfType(islands, (TileType)t) >= guaranteed[t]);
		}
	}
}
