/*
 * Drives a new game on the starting island through scripted input and checks the economy:
 * producers filling up, workers carrying goods by road to consumers, Matter income and its cap,
 * service buildings changing nearby tiles and rates, and fields running out. Each test builds
 * through the same toolbar clicks a player would use and advances game time with waits. It then
 * reads the printed screen, the map dump or the game's singletons. The helpers look up a component
 * on a hex, put locked buildings on the toolbar, open a stats tab and gather status icon tooltips.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The economy on the starting island: Collegium at 0,0,0, Pasture at -1,1,0, Dust Fields at -1,0,1
// and 1,0,-1, Plains at 0,1,-1, 0,-1,1 and 1,-1,0.
public class EconomyTests : GameTest
{
	private static T At<T>(int x, int y, int z) where T : Component
	{
		Tile tile = TileManager.Instance.GetTileAtPosition(new HexCoordinate(x, y, z));
		// Looks on the tile first and then on its building, so one helper reaches tile parts such
		// as DepletableTile and building parts such as CommodityProducer; gives null when neither
		// has one.
		return tile.GetComponent<T>() ?? (tile.HasBuilding ? tile.Building.GetComponent<T>() : null);
	}

	private static void Unlock<T>() where T : Building
	{
		// Puts a locked building's prefab on the toolbar so that Build can find its tool.
		BuildingManager.Instance.AddAvailableBuilding(BuildingManager.Instance.GetBuildingPrefab<T>());
	}

	private string Stats(string at)
	{
		// Selects the hex, opens its Stats tab and returns the printed screen.
		return Run("point " + at, "press left", "click StatsTabButton", "show");
	}

	private static string StatusIcons()
	{
		// Every status icon in the scene, joined with '|', so an empty string means no icon is
		// shown.
		return string.Join("|", UnityEngine.Object.FindObjectsOfType<BuildingStatusIconDisplay>().Select(i => i.GetComponentInChildren<Tooltip>().Text));
	}

	[Fact]
	public void DustTreeOnDustFieldsProducesAndShowsProductionStats()
	{
		StartNewGame();
		Build("Resources", "Dust Tree", "-1 0 1");
		Assert.Contains("Production Time: 30s", Stats("-1 0 1"));
		string screen = Run("wait 31", "show", "map");
		Assert.True(At<CommodityProducer>(-1, 0, 1).HasCommodity);
		// Each product takes one unit from the field: 20 before the first harvest, 19 after it.
		Assert.Contains("Dust Remaining: 19", screen);
		// Nothing links the tree to the Collegium, so the worker stays home.
		Assert.Contains("Worker 0,0,0 AtHome", screen);
		Assert.Equal("Not connected to anything that needs Dust", StatusIcons());
		AssertNoErrors();
	}

	[Fact]
	public void APathFromTheMapEdgeLeavesOutTheCellsBeyondIt()
	{
		StartNewGame();
		// The pathfinder's private grid offset is its corner cell, read by reflection; a path one
		// step east from it must hold just the two cells.
		HexCoordinate corner = (HexCoordinate)typeof(Pathfinder).GetField("_gridOffset", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Pathfinder.Instance);
		Assert.Equal(new[] { corner, corner + HexCoordinate.East }, Pathfinder.Instance.GetPath(corner, corner + HexCoordinate.East));
	}

	[Fact]
	public void WorkerCarriesDustByRoadToCollegiumForMatter()
	{
		StartNewGame();
		Build("Resources", "Dust Tree", "-1 0 1");
		Build(null, "Road", "-1 1 0");
		// 100 starting Matter less 2 for the road leaves 78, so the Dust Tree took 20.
		Assert.Equal(78, Matter);
		// Leaves the Collegium selected, so later screens print its worker stat.
		Stats("0 0 0");
		string seen = Run("wait 28");
		// After the first 28 s, polls in 0.1 s steps for at most 6 s until the income shows. Every
		// screen is appended to seen, so the short worker states between fetching and delivering
		// are caught.
		for (int i = 0; i < 60 && !seen.Contains("+10 Matter"); i++)
		{
			seen += Run("wait 0.1", "map", "show");
		}
		Assert.Contains("FetchingCommodity", seen);
		Assert.Contains("Worker -1,0,1 DeliveringCommodity carrying Dust", seen);
		Assert.Contains("InfoPanel/StatsPage/Stat(Clone): Worker: Delivering Dust", seen);
		Assert.Contains("Floating Text(Clone): +10 Matter", seen);
		Assert.Contains("MatterText: 88", Run("wait 3", "show", "map"));
		// 78 plus the delivered 10.
		Assert.Equal(88, Matter);
		AssertNoErrors();
	}

	[Fact]
	public void HouseWaitsForFruitUntilAFruitTreeIsConnected()
	{
		StartNewGame();
		Build("Society", "House", "0 -1 1");
		Assert.Equal("Not connected to anything that makes Fruit", StatusIcons());
		Build("Resources", "Fruit Tree", "-1 1 0");
		Build(null, "Road", "-1 0 1");
		// The road joins tree and house, so the icon turns from not connected to waiting.
		Assert.Contains("Worker: Waiting for fruit", Stats("0 -1 1"));
		Assert.Equal("Waiting for delivery of Fruit", StatusIcons());

		string screen = Run("wait 34", "show");
		Assert.Contains("Fruit supply: 9", screen);
		Assert.Contains("Worker: Waiting for job", screen);
		Assert.Equal("", StatusIcons());
		AssertNoErrors();
	}

	[Fact]
	public void DeliveriesStopAtMatterCapAndMatterSiloRaisesIt()
	{
		StartNewGame();
		Unlock<MatterSilo>();
		Build("Resources", "Dust Tree", "-1 0 1");
		Build(null, "Road", "-1 1 0");
		// 78 + 117 = 195, so the next 10-Matter delivery would pass the cap of 200.
		global::Player.Instance.GainMatter(117);
		Run("wait 35");
		// The delivery ends with Matter at the cap of 200.
		Assert.Equal(200, Matter);
		Run("wait 30");
		// The next product stays at the tree because Matter is full.
		Assert.True(At<CommodityProducer>(-1, 0, 1).HasCommodity);

		Build("Services", "Matter Silo", "0 1 -1");
		Assert.Contains("(Current maximum: 250)", Run("hover MatterIcon", "wait 0.5", "show"));
		Run("hover Canvas", "wait 5");
		// 200 less the silo's 50 is 150, and the Dust held at the tree then delivers its 10.
		Assert.Equal(160, Matter);
		AssertNoErrors();
	}

	[Fact]
	public void MatterExtractorProducesMatterOnlyNextToMountains()
	{
		StartNewGame();
		Unlock<MatterExtractor>();
		Build("Services", "Matter Extractor", "0 -1 1");
		// The extractor takes all 100 starting Matter, so any later Matter comes from it.
		Assert.Equal(0, Matter);
		Assert.Contains("Not Producing", Stats("0 -1 1"));
		// A mountain beside 0,-1,1 is what lets it produce.
		TileManager.Instance.ReplaceTile(At<Tile>(1, -1, 0), TileType.Mountains);
		string screen = Run("wait 31", "show");
		Assert.Equal(10, Matter);
		Assert.Contains("Floating Text(Clone): +10 Matter", screen);
		AssertNoErrors();
	}

	[Fact]
	public void WellTreeWatersItsRadiusWhereGreenHouseGrowsForest()
	{
		StartNewGame();
		Unlock<WellTree>();
		Unlock<GreenHouse>();
		global::Player.Instance.GainMatter(100);
		Build("Services", "Well Tree", "0 1 -1");
		Build("Services", "Green House", "1 -1 0");
		Assert.True(At<Tile>(0, -1, 1).HasService(Service.Water));
		// The Monolith's tile lies outside the Well Tree's radius.
		Assert.False(BuildingManager.Instance.GetBuildings<Monolith>()[0].Tile.HasService(Service.Water));
		// Fastest speed lets saplings and then forest grow within the waits.
		Run("click FastestSpeedButton");
		Assert.Contains("0,-1,1 Saplings", Run("wait 20", "map"));
		Assert.Contains("0,-1,1 Forest", Run("wait 57", "map"));
		AssertNoErrors();
	}

	[Fact]
	public void FertilizerSpeedsProductionAndRefrigerationSlowsConsumption()
	{
		StartNewGame();
		Unlock<Fertilizer>();
		Unlock<RefrigerationPlant>();
		global::Player.Instance.GainMatter(100);
		Build("Services", "Fertilizer", "0 1 -1");
		Build("Resources", "Dust Tree", "-1 0 1");
		Build("Services", "Refrigeration Plant", "1 -1 0");
		Build("Society", "House", "0 -1 1");
		// The 30 s base time falls to 24 s with the fertilizer.
		Assert.Contains("Production Time: 24s", Stats("-1 0 1"));
		// Hands the house one unit directly, so the 75 % supply after 20 s comes from consumption
		// alone, slowed by the refrigeration plant.
		At<CommodityConsumer>(0, -1, 1).RecieveCommodity();
		Assert.Contains("Fruit supply: 75 %", Run("wait 20", "point 0 -1 1", "press left", "show"));
		AssertNoErrors();
	}

	[Fact]
	public void DepletedDustFieldsTurnToPlainsWithNotification()
	{
		StartNewGame();
		Build("Resources", "Dust Tree", "-1 0 1");
		// Leaves one unit of Dust, so the next harvest empties the field.
		At<DepletableTile>(-1, 0, 1).DepleteTile(19);
		int tiles = TileManager.Instance.NumTiles;
		string screen = Run("wait 31", "show", "map");
		Assert.Contains("DustFields Tile Depleted", screen);
		Assert.Contains("-1,0,1 Plains Dust Tree", screen);
		// The depleted tile is replaced where it stands, so the tile count holds.
		Assert.Equal(tiles, TileManager.Instance.NumTiles);
		// Only the other Dust Fields, at 1,0,-1, is left.
		Assert.Single(TileManager.Instance.GetAllTilesOfType(TileType.DustFields));
		Assert.Contains("Not Producing", Stats("-1 0 1"));
		AssertNoErrors();
	}
}
