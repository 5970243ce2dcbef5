/*
 * Checks Zardims: the stability countdown, warnings and crumbling, connection by road, activation
 * bonuses, bonus level thresholds, the one-time congratulation for the required count, and the
 * UrZardim goal. Spawn builds a Zardim on a seven-hex Plains pad in empty sea. RoadTo finds a
 * shortest buildable route to it. BuildRoads and Activate then drive the UI, and stability is set
 * through private fields to reach each threshold.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ZardimTests : GameTest
{
	private static MonolithManager Zardims { get { return MonolithManager.Instance; } }

	// A Zardim on its Plains pad in free sea three hexes from the Collegium, as MonolithManager.SpawnMonolith places one.
	private static Monolith Spawn<T>() where T : Monolith
	{
		HexCoordinate origin = new HexCoordinate(0, 0, 0);
		// Picks the first hex exactly three away whose six neighbours are also empty; First throws
		// if there is none.
		HexCoordinate centre = origin.GetCoordinatesInRadius(3).First(c => c.DistanceTo(origin) == 3 && c.GetCoordinatesInRadius(1).All(TileManager.Instance.IsPositionEmpty));
		foreach (HexCoordinate c in centre.GetCoordinatesInRadius(1))
		{
			Object.Instantiate(TileManager.Instance.GetTilePrefab(TileType.Plains), c.GetCartesian(), Quaternion.identity);
		}
		return Object.Instantiate(BuildingManager.Instance.GetBuildingPrefab<T>(), centre.GetCartesian(), Quaternion.identity).GetComponent<T>();
	}

	private static string At(HexCoordinate c)
	{
		return "point " + c.X + " " + c.Y + " " + c.Z;
	}

	// The hexes of a shortest road (over land that takes roads) from the Collegium to the Zardim, Collegium side first.
	private static List<HexCoordinate> RoadTo(Monolith zardim)
	{
		// A breadth-first search from the Collegium.
		HexCoordinate capital = global::Player.Instance.Capital.Tile.Coordinate;
		// Maps each reached hex to the hex it was reached from; the Collegium maps to itself so it
		// counts as visited.
		Dictionary<HexCoordinate, HexCoordinate> from = new Dictionary<HexCoordinate, HexCoordinate> { { capital, capital } };
		Queue<HexCoordinate> open = new Queue<HexCoordinate>(new[] { capital });
		HexCoordinate end = capital;
		// The search stops once the hex just taken is next to the Zardim, so the road ends beside
		// it; Dequeue throws if the queue runs dry first.
		while (end.DistanceTo(zardim.Tile.Coordinate) > 1)
		{
			end = open.Dequeue();
			foreach (HexCoordinate n in end.GetNeighbours())
			{
				Tile t = TileManager.Instance.GetTileAtPosition(n);
				// Only building-free tiles whose type is at or before DustFields in the enum are
				// crossed; TryAdd skips hexes already reached.
				if (t != null && !t.HasBuilding && t.TileType <= TileType.DustFields && from.TryAdd(n, end))
				{
					open.Enqueue(n);
				}
			}
		}
		List<HexCoordinate> path = new List<HexCoordinate>();
		// Walks back to the Collegium, which is left out, so the first hex is next to it; if the
		// Collegium already borders the Zardim the path is empty.
		for (HexCoordinate c = end; c != capital; c = from[c])
		{
			path.Insert(0, c);
		}
		return path;
	}

	private void BuildRoads(IEnumerable<HexCoordinate> hexes)
	{
		Run("click Road (Build Tool)");
		foreach (HexCoordinate c in hexes)
		{
			Run(At(c), "press left");
		}
		// The right press ends road placement.
		Run("press right", "wait 0.2");
	}

	private string Activate(Monolith zardim)
	{
		// Selects the Zardim's tile, opens its tab and activates it, returning the screen that
		// follows.
		return Run(At(zardim.Tile.Coordinate), "press left", "click ZardimTabButton", "click ActivateZardimButton", "wait 0.2", "show");
	}

	[Fact]
	public void StabilityCountsDownWarnsAndTheIslandCrumbles()
	{
		StartNewGame();
		Assert.Contains("Time until destabilization:\t19:5", Run("hover MonolithDisplayButton", "wait 1", "show"));
		Zardims.Set("_stabilityTimeRemaining", 600.5f);
		// At 600.5 s the ten-minute warning fires.
		Assert.Contains("10m until Destablilization", Run("wait 1", "show"));
		Assert.Contains("StabilityBar/Time: 9:59", Run("click AdvisorPanelButton", "show", "click CloseButton"));
		Zardims.Set("_stabilityTimeRemaining", 0.1f);
		Assert.Contains("Island Crumbling!", Run("wait 0.5", "show"));
		Assert.True(Zardims.IsCrumbling);
		// Crumbling is also reported through the analytics output.
		Assert.Contains("analytics: CrumblingStarted", Output.ToString());
		int tiles = TileManager.Instance.AllTiles.Cast<Tile>().Count();
		foreach (Tile tile in TileManager.Instance.AllTiles)
		{
			// Nearly zero health on every tile makes the crumbling finish within the next wait.
			tile.Set("_health", 0.01f);
		}
		Run("wait 4");
		// The Zardims' pads fall (their sprites drop away), the Collegium's island holds
		Assert.True(TileManager.Instance.AllTiles.Cast<Tile>().Count() <= tiles - 10);
		Assert.Contains(Object.FindObjectsOfType<TileSpriteCrumbler>(), c => c.transform.parent == null);
		Assert.Contains("It seems like the Zardim could not all be reached in time", Run("wait 3", "show"));
		// Three seconds later no loose crumbling sprite is left.
		Assert.DoesNotContain(Object.FindObjectsOfType<TileSpriteCrumbler>(), c => c.transform.parent == null);
		// A tile under a Zardim or the Collegium stays with its building
		Assert.All(BuildingManager.Instance.AllBuildings, b => Assert.True(b.Tile != null));
		Assert.Equal(3, BuildingManager.Instance.GetBuildings<Monolith>().Length);
		AssertNoErrors();
	}

	[Fact]
	public void AZardimJoinedToTheCollegiumByRoadIsConnected()
	{
		StartNewGame();
		Monolith zardim = Spawn<StorageMonolith>();
		List<HexCoordinate> road = RoadTo(zardim);
		BuildRoads(road.Skip(1));
		// Without the hex next to the Collegium the road does not connect.
		Assert.False(zardim.IsConnected);
		BuildRoads(road.Take(1));
		Assert.True(zardim.IsConnected);
		AssertNoErrors();
	}

	[Fact]
	public void ActivatingAZardimGrantsItsBonusAndRestoresStability()
	{
		StartNewGame();
		Monolith zardim = Spawn<StorageMonolith>();
		BuildRoads(RoadTo(zardim));
		// 0.4 × 1200 = 480 s, 40 %, which falls in the Quarter band.
		Zardims.Set("_stabilityTimeRemaining", 0.4f * 20 * 60);
		string screen = Activate(zardim) + Run("hover MonolithDisplayButton", "wait 0.5", "show");
		Assert.Contains("ZardimSection/Bonus: Matter storage +", screen);
		Assert.Contains("ZardimSection/QuarterBonus: 50", screen);
		Assert.Contains("ZardimSection/LockedBonus: 50", screen);
		// Activation restores stability to full.
		Assert.Contains("Island stability:\t100 %", screen);
		Assert.Contains("MonolithDisplayButton/Text: 1/10", screen);
		Assert.Equal(250, global::Player.Instance.MatterCap);
		AssertNoErrors();
	}

	[Fact]
	public void TheBonusLevelFollowsTheStabilityLeft()
	{
		StartNewGame();
		var levels = new (float Left, MonolithBonusLevel Level)[]
		{
			(1f, MonolithBonusLevel.Highest), (0.76f, MonolithBonusLevel.Highest), (0.75f, MonolithBonusLevel.Half), (0.51f, MonolithBonusLevel.Half),
			(0.5f, MonolithBonusLevel.Quarter), (0.26f, MonolithBonusLevel.Quarter), (0.25f, MonolithBonusLevel.Normal), (0f, MonolithBonusLevel.Normal),
		};
		foreach (var level in levels)
		{
			Zardims.Set("_stabilityTimeRemaining", level.Left * 20 * 60);
			// Each level holds strictly above its threshold; e.g. 0.75 × 1200 = 900 s already
			// gives Half, not Highest.
			Assert.Equal(level.Level, Zardims.GetCurrentBonusLevel());
		}
	}

	[Fact]
	public void ReachingTheRequiredZardimsCongratulatesOnce()
	{
		StartNewGame();
		Monolith first = Spawn<MatterMonolith>();
		Monolith second = Spawn<SpeedMonolith>();
		BuildRoads(RoadTo(first).Concat(RoadTo(second)));
		// Starting at nine, the first activation reaches the required ten.
		Zardims.Set("_numMonolithsConnected", 9);
		Assert.Contains("You've connected enough Zardims", Activate(first));
		Run("click Keep playing");
		string screen = Activate(second);
		// The congratulation does not repeat at eleven.
		Assert.DoesNotContain("Congratulations", screen);
		Assert.Contains("MonolithDisplayButton/Text: 11/10", screen);
		// These totals come from the two activations together.
		Assert.Equal(5f, global::Player.Instance.GetGlobalBonus(GlobalBonus.MatterGain));
		Assert.Equal(0.35f, global::Player.Instance.GetGlobalBonus(GlobalBonus.WorkerSpeed));
		AssertNoErrors();
	}

	[Fact]
	public void BuildingTheUrZardimStabilisesTheWorld()
	{
		StartNewGame();
		BuildingManager.Instance.AddAvailableBuilding(BuildingManager.Instance.GetBuildingPrefab<GoalBuilding>());
		// Raising the cap and matter makes the goal building affordable.
		global::Player.Instance.IncreaseMatterCap(200);
		global::Player.Instance.GainMatter(300);
		Tile plains = TileManager.Instance.AllTiles.Cast<Tile>().First(t => t.TileType == TileType.Plains && !t.HasBuilding);
		string screen = Run("click SocietyButton", "wait 0.1", "click Goal Building (Build Tool)", At(plains.Coordinate), "press left", "wait 1", "show");
		Assert.Contains("You've built the UrZardim", screen);
		Assert.True(Zardims.MonolithGoalReached);
		float left = Zardims.StabilityTimeRemaining;
		Run("wait 2");
		// Once the goal is reached, the stability timer stops counting down.
		Assert.Equal(left, Zardims.StabilityTimeRemaining);
		AssertNoErrors();
	}
}
