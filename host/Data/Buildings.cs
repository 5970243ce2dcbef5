/*
 * Builds one prefab per building and per Zardim from two static tables. Each building row is
 * passed to BuildingPrefab, which adds the components every building shares and then runs the
 * row's Parts lambda. Shared lambdas (Producer, Consumer, Processor, Home, Provider) add the
 * working components. Each Zardim row becomes a call to MonolithPrefab, which reuses
 * BuildingPrefab with fixed cost, level and tiles. Prefabs.Create in Prefabs.cs walks both tables
 * in order. The lambdas read WorkerPrefab, AdvancedWorkerPrefab and BuildSound when they run, so
 * Create must set those fields before it walks the tables.
 */
using System;
using UnityEngine;
using C = BuildingCategory;
using static BuildingSubcategory;
using static TileType;
using Rule = DepletesNearbyTile.DepletionRule;
using Mode = RequiresTileForProductivity.Mode;

// Building prefabs and Zardim prefabs: one row each, functional parts added by the helpers below.
public static partial class Prefabs
{
	/// <summary>
	/// Row order becomes the order of Prefabs.Buildings, and the Zardims are appended after it. On
	/// lists every tile type the building may stand on and becomes a bit mask. Parts runs after
	/// BuildingPrefab has added ConnectsToRoad, Building, Description and SelectableObject, so a
	/// lambda can Get those rather than add them.
	/// </summary>
	private static readonly (Type Type, BuildingCategory Category, BuildingSubcategory Level, TileType[] On, int Cost, string Text, Action<GameObject> Parts)[] BuildingRows =
	{
		(typeof(Capital), C.Resources, Level1, new[] { Plains }, 0, "The Collegium: workers live here and excess goods delivered here become Matter.", g =>
		{
			// The display name is set directly here and on the goal building. Other buildings keep
			// whatever SelectableObject gives them from the prefab name.
			g.Get<SelectableObject>().Set("_displayName", "Collegium");
			// Only the Collegium sets a stability bonus in this table.
			g.Get<Building>().Set("_stabilityBonus", 2f);
			// There is one deposit per raw commodity. The four refined commodities get no deposit
			// here.
			foreach (Commodity c in new[] { Commodity.Dust, Commodity.Goop, Commodity.Minerals, Commodity.Fruit })
			{
				// Each pass adds a separate CommodityDeposit component, so the Collegium ends up
				// with four of them side by side.
				g.AddComponent<CommodityDeposit>().Set("_commodity", c);
			}
			// The Collegium gets the same WorkerHome as a House, but it has no food consumer.
			g.AddComponent<WorkerHome>().Set("_workerPrefab", WorkerPrefab);
			// Only the Collegium and Road switch on a full road connection. Every other building
			// keeps the default on the ConnectsToRoad that BuildingPrefab added.
			g.Get<ConnectsToRoad>().Set("_fullRoadConnection", true);
		}),
		(typeof(Road), C.Resources, Level1, new[] { Plains, Pasture, DustFields }, 2, "Workers walk along roads to carry goods.", g =>
		{
			// Traversable is added only to roads, which matches the description text that workers
			// walk along roads.
			g.AddComponent<Traversable>();
			g.Get<ConnectsToRoad>().Set("_fullRoadConnection", true);
			// Passing RoadSprite to AddSprite means BuildingPrefab finds a BuildingSprite
			// afterwards and does not add a plain one.
			Transform sprite = AddSprite(g, typeof(RoadSprite)).transform;
			// For a name n this makes six renderers named n0 to n5, all using sprite n. For "Road"
			// that gives Road0..Road5.
			Func<string, SpriteRenderer[]> six = n => Make.Each(6, i => Make.Renderer(n + i, sprite, Layer.Building, n));
			// Set takes alternating field name and value pairs, here three fields on the one
			// RoadSprite.
			sprite.GetComponent<RoadSprite>().Set("_roadConnectionSprites", six("Road"), "_buildingConnectionSprites", six("Link"), "_noConnectionSprite", Make.Renderer("Alone", sprite, Layer.Building, "Alone"));
		}),
		(typeof(DustTree), C.Resources, Level1, new[] { DustFields }, 20, "Grows !<Dust>! on Dust Fields, which it slowly uses up.", g =>
		{
			// Producer uses its default 30-second production time.
			Producer(g, Commodity.Dust);
			// SameTile ties productivity to the tree's own tile, and DepletesNearbyTile with
			// MyTile draws on that same tile. Dust Fields have 20 bundles in Prefabs.TileRows
			// before they turn into Plains.
			g.AddComponent<RequiresTileForProductivity>().Set("_tileType", DustFields, "_mode", Mode.SameTile);
			g.AddComponent<DepletesNearbyTile>().Set("_tileType", DustFields, "_depletionRule", Rule.MyTile);
		}),
		(typeof(GoopTree), C.Resources, Level1, new[] { Plains, Pasture }, 30, "Draws !<Goop>! from nearby Forests; more Forest around it, faster growth.", g =>
		{
			Producer(g, Commodity.Goop);
			// There is no hard requirement here, only a bonus per neighbouring Forest, so a Goop
			// Tree with no Forest around it is still placed.
			g.AddComponent<NeighbouringTileProductivityBonus>().Set("_tileType", Forest);
			// OneNearbyTile, unlike the MyTile and AllNearbyTiles rules used by the Dust and
			// Mineral trees.
			g.AddComponent<DepletesNearbyTile>().Set("_tileType", Forest, "_depletionRule", Rule.OneNearbyTile);
		}),
		(typeof(MineralTree), C.Resources, Level1, new[] { Plains }, 40, "Mines !<Minerals>! from neighbouring Mountains.", g =>
		{
			Producer(g, Commodity.Minerals);
			// AnyNeighbour checks the surrounding tiles for Mountains, not the Plains tile the
			// tree stands on.
			g.AddComponent<RequiresTileForProductivity>().Set("_tileType", Mountains, "_mode", Mode.AnyNeighbour);
			g.AddComponent<DepletesNearbyTile>().Set("_tileType", Mountains, "_depletionRule", Rule.AllNearbyTiles);
		}),
		(typeof(FruitTree), C.Resources, Level1, new[] { Pasture }, 25, "Grows !<Fruit>! on Pasture.", g =>
		{
			Producer(g, Commodity.Fruit);
			// There is no depletion component, and Pasture has 0 bundles in TileRows, which the
			// Prefabs table marks as endless.
			g.AddComponent<RequiresTileForProductivity>().Set("_tileType", Pasture, "_mode", Mode.SameTile);
		}),
		(typeof(House), C.Society, Level1, new[] { Plains, Pasture }, 40, "Home of one worker, who works only while the house has !<Fruit>!.", g => Home(g, WorkerPrefab, Commodity.Fruit)),
		(typeof(AdvancedHouse), C.Society, Level2, new[] { Plains }, 100, "Home of an advanced worker, fed with !<CompactFruit>!.", g => Home(g, AdvancedWorkerPrefab, Commodity.CompactFruit)),
		(typeof(Alchemist), C.Society, Level1, new[] { Plains }, 60, "Turns !<Goop>! into science for research.", g =>
		{
			// The science rate here is 1, against 3 for the Laboratory.
			g.AddComponent<ScienceProducer>().Set("_scienceProductionRate", 1);
			Consumer(g, Commodity.Goop);
		}),
		(typeof(Laboratory), C.Society, Level2, new[] { Plains }, 120, "Turns !<RefinedDust>! into science three times faster; needs Power.", g =>
		{
			g.AddComponent<ScienceProducer>().Set("_scienceProductionRate", 3);
			Consumer(g, Commodity.RefinedDust);
			// Of the Provider services, only Power is named by a RequiresService in this table.
			g.AddComponent<RequiresService>().Set("_service", Service.Power);
		}),
		(typeof(DustRefinery), C.Refining, Level1, new[] { Plains }, 80, "Refines !<Dust>! into !<RefinedDust>!.", g => Processor(g, Commodity.RefinedDust, Commodity.Dust)),
		(typeof(GoopDistillery), C.Refining, Level1, new[] { Plains }, 80, "Distils !<Goop>! into !<DistilledGoop>!.", g => Processor(g, Commodity.DistilledGoop, Commodity.Goop)),
		(typeof(MineralSmelter), C.Refining, Level1, new[] { Plains }, 80, "Smelts !<Minerals>! into !<Metal>!.", g => Processor(g, Commodity.Metal, Commodity.Minerals)),
		(typeof(FruitCompactor), C.Refining, Level1, new[] { Plains }, 80, "Presses !<Fruit>! into !<CompactFruit>!.", g => Processor(g, Commodity.CompactFruit, Commodity.Fruit)),
		(typeof(FruitInfuser), C.Refining, Level2, new[] { Plains }, 120, "Infuses !<Fruit>! with !<DistilledGoop>! into !<CompactFruit>!, quickly.", g => Processor(g, Commodity.CompactFruit, Commodity.Fruit, Commodity.DistilledGoop)),
		(typeof(Metallurgist), C.Refining, Level2, new[] { Plains }, 120, "Fuses !<Minerals>! with !<RefinedDust>! into !<Metal>!, quickly.", g => Processor(g, Commodity.Metal, Commodity.Minerals, Commodity.RefinedDust)),
		(typeof(WellTree), C.Services, Level1, new[] { Plains, Pasture }, 30, "Provides Water to nearby tiles.", g => Provider(g, Service.Water, 2)),
		(typeof(Fertilizer), C.Services, Level1, new[] { Plains }, 60, "Fertilizes nearby tiles: producers there work faster.", g => Provider(g, Service.Fertilizer, 2)),
		(typeof(RefrigerationPlant), C.Services, Level2, new[] { Plains }, 60, "Refrigerates nearby tiles: consumers there use less.", g => Provider(g, Service.Refrigeration, 2)),
		(typeof(PowerPlant), C.Services, Level2, new[] { Plains }, 80, "Burns !<DistilledGoop>! to power nearby tiles.", g =>
		{
			// The radius is 3, where every other Provider call in this table passes 2.
			Provider(g, Service.Power, 3);
			Consumer(g, Commodity.DistilledGoop);
		}),
		(typeof(GreenHouse), C.Services, Level2, new[] { Plains }, 80, "Slowly grows Forests on watered Plains nearby.", g => g.AddComponent<TreeGrower>().Set("_growthRadius", 2, "_totalGrowthTime", 300f, "_saplingStartPercentage", 0.25f, "_growableTileTypes", EnumMask.Create(Plains, Saplings))),
		(typeof(MatterSilo), C.Services, Level1, new[] { Plains }, 50, "Stores 50 more Matter.", g => g.AddComponent<IncreasesMatterCap>().Set("_matterCapIncrease", 50)),
		(typeof(MatterExtractor), C.Services, Level2, new[] { Plains }, 100, "Extracts Matter from neighbouring Mountains.", g =>
		{
			// This adds 10 Matter per production cycle of 30 seconds. Like the Mineral Tree it
			// needs a neighbouring Mountain, but it adds no depletion component.
			g.AddComponent<MatterProducer>().Set("_matterProductionValue", 10, "_productionTime", 30f);
			g.AddComponent<RequiresTileForProductivity>().Set("_tileType", Mountains, "_mode", Mode.AnyNeighbour);
		}),
		(typeof(GoalBuilding), C.Society, Level3, new[] { Plains }, 300, "The UrZardim: it holds every island together at once.", g => g.Get<SelectableObject>().Set("_displayName", "UrZardim")),
	};

	// Zardims: type, bonus component, bonus field, values per MonolithBonusLevel, bonus text, commodity (for commodity bonuses).
	private static readonly (Type Type, Type Bonus, string Field, float[] Values, string Text, Commodity Commodity)[] MonolithRows =
	{
		(typeof(ConstructionMonolith), typeof(BuildingCostBonus), "_buildingCostReductions", new[] { 0.05f, 0.1f, 0.2f, 0.25f }, "Building cost -", 0),
		(typeof(ProductionMonolith), typeof(GlobalProductionBonus), "_productionRateBonuses", new[] { 0.1f, 0.2f, 0.25f, 0.35f }, "Production +", 0),
		CommodityZardim(typeof(DustProductionMonolith), Commodity.Dust),
		CommodityZardim(typeof(GoopProductionMonolith), Commodity.Goop),
		CommodityZardim(typeof(MineralProductionMonolith), Commodity.Minerals),
		CommodityZardim(typeof(FruitProductionMonolith), Commodity.Fruit),
		(typeof(MatterMonolith), typeof(MatterGainBonus), "_matterGainBonuses", new[] { 1f, 2, 3, 5 }, "Matter per delivery +", 0),
		(typeof(StorageMonolith), typeof(MatterCapBonus), "_matterCapBonus", new[] { 25f, 50, 75, 100 }, "Matter storage +", 0),
		(typeof(SpeedMonolith), typeof(WorkerSpeedBonus), "_bonusSpeeds", new[] { 0.1f, 0.2f, 0.25f, 0.35f }, "Worker speed +", 0),
		(typeof(ScoutingMonolith), typeof(ScoutingTimeBonus), "_scoutTimeBonuses", new[] { 5f, 10, 15, 20 }, "Scouting time (s) -", 0),
		CommodityZardim(typeof(AdvancedDustProductionMonolith), Commodity.RefinedDust),
		CommodityZardim(typeof(AdvancedGoopProductionMonolith), Commodity.DistilledGoop),
		CommodityZardim(typeof(AdvancedMineralProductionMonolith), Commodity.Metal),
		CommodityZardim(typeof(AdvancedFruitProductionMonolith), Commodity.CompactFruit),
	};

	/// <summary>
	/// All eight commodity Zardims share these four bonus values and text. Only the commodity
	/// differs, and MonolithPrefab writes it to _commodityType.
	/// </summary>
	private static (Type, Type, string, float[], string, Commodity) CommodityZardim(Type type, Commodity commodity)
	{
		// Only these rows carry a {0} placeholder in their bonus text.
		return (type, typeof(CommodityProductionBonus), "_productionRateBonuses", new[] { 0.2f, 0.25f, 0.4f, 0.5f }, "{0} production +", commodity);
	}

	/// <summary>
	/// The camel-case split of the type name serves as the prefab name and as the key for the icon
	/// sprite.
	/// </summary>
	private static GameObject BuildingPrefab(Type type, BuildingCategory category, BuildingSubcategory level, TileType[] on, int cost, string text, Action<GameObject> parts)
	{
		string name = type.Name.SplitCamelCase();
		return HeadlessHost.CreatePrefab(name, g =>
		{
			// Zardims get a ReactiveSelectableObject, and Tabs(true) opens every info panel tab
			// for them. Other buildings get only Info and Stats.
			if (typeof(Monolith).IsAssignableFrom(type))
			{
				g.AddComponent<ReactiveSelectableObject>();
			}
			g.AddComponent(type);
			// The cost becomes the building's Matter cost.
			g.Get<Building>().Set("_category", category, "_subcategory", level, "_canBuildOn", EnumMask.Create(on), "_matterCost", cost);
			g.Get<Description>().Set("_text", text);
			g.Get<SelectableObject>().Set("_icon", Make.Sprite(name), "_applicableTabs", Prefabs.Tabs(typeof(Monolith).IsAssignableFrom(type)));
			g.AddComponent<ConnectsToRoad>();
			// Free buildings (the Collegium and every Zardim) get no build sound. Prefabs.Create
			// must set BuildSound before this runs.
			if (cost > 0)
			{
				g.AddComponent<BuildingSounds>().Set("_onBuildSounds", BuildSound);
			}
			// Parts runs last among the components, so it can overwrite any field set above.
			parts(g);
			// The inactive-inclusive search finds a sprite child that Parts added, such as
			// RoadSprite, CommodityProducerSprite, WorkerHomeSprite or ZardimSprite. Only
			// buildings without one fall back to a plain BuildingSprite.
			if (g.GetComponentInChildren<BuildingSprite>(true) == null)
			{
				AddSprite(g, typeof(BuildingSprite));
			}
		});
	}

	/// <summary>
	/// Every Zardim costs 0, is Society level 3, stands only on Plains and shares one description.
	/// The row supplies only the bonus component, its per-level values field and its text.
	/// </summary>
	private static GameObject MonolithPrefab((Type Type, Type Bonus, string Field, float[] Values, string Text, Commodity Commodity) row)
	{
		string name = row.Type.Name.SplitCamelCase();
		return BuildingPrefab(row.Type, C.Society, Level3, new[] { Plains }, 0, "A Zardim: connect it to the Collegium by road and activate it to restore stability and gain its bonus.", g =>
		{
			// "Monolith" in the split type name is swapped for "Zardim" to form the display name.
			g.Get<SelectableObject>().Set("_displayName", name.Replace("Monolith", "Zardim"));
			// Values holds four entries, one per bonus level, written into the field the row
			// names.
			g.AddComponent(row.Bonus).Set(row.Field, row.Values, "_monolithBonusText", row.Text);
			if (row.Bonus == typeof(CommodityProductionBonus))
			{
				g.Get<CommodityProductionBonus>().Set("_commodityType", row.Commodity);
			}
			// Adding ZardimSprite here stops BuildingPrefab from adding its fallback sprite.
			AddSprite(g, typeof(ZardimSprite)).Set("_activeSprite", Make.Sprite("Zardim Active"));
		});
	}

	/// <summary>
	/// The sprite child is named "Sprite" and sits on the Building layer. Its image is looked up by
	/// the building object's name. The added component is read back as a BuildingSprite, so every
	/// type passed in must be one.
	/// </summary>
	private static BuildingSprite AddSprite(GameObject building, Type type)
	{
		GameObject sprite = Make.GameObject("Sprite", building.transform, typeof(SpriteRenderer), type);
		sprite.layer = Layer.Building;
		sprite.Get<SpriteRenderer>().sprite = Make.Sprite(building.name);
		// This returns the BuildingSprite, so callers can chain Set for the subtype's own fields.
		return sprite.Get<BuildingSprite>().Set("_buildingSpriteRenderer", sprite.Get<SpriteRenderer>());
	}

	private static void Producer(GameObject g, Commodity commodity, float time = 30f)
	{
		// The default of 30 seconds applies to all raw producers. Processor passes 20 or 30.
		g.AddComponent<CommodityProducer>().Set("_commodityProduced", commodity, "_productionTime", time);
		BuildingSprite sprite = AddSprite(g, typeof(CommodityProducerSprite));
		// The commodity renderer and two three-frame animations are set on the
		// CommodityProducerSprite that AddSprite just created.
		sprite.Set("_producedCommoditySprite", Make.Renderer("Commodity", sprite.transform, Layer.Building),
			"_growthSpriteAnimation", Make.Animation("Growth", 3),
			"_productionSpriteAnimation", Make.Animation("Production", 3));
	}

	private static void Consumer(GameObject g, Commodity commodity)
	{
		g.AddComponent<CommodityConsumer>().Set("_commodity", commodity);
	}

	/// <summary>
	/// There is one CommodityConsumer per input and one producer for the output. One input gives 30
	/// seconds: a Fruit Compactor takes Fruit and turns out Compact Fruit every 30 s. Two inputs
	/// give 20 seconds: a Fruit Infuser takes Fruit and Distilled Goop and produces every 20 s.
	/// </summary>
	private static void Processor(GameObject g, Commodity output, params Commodity[] inputs)
	{
		foreach (Commodity input in inputs)
		{
			Consumer(g, input);
		}
		Producer(g, output, inputs.Length > 1 ? 20f : 30f);
	}

	/// <summary>
	/// The house feeds its worker through a plain consumer of the food commodity. House passes
	/// Fruit with the basic worker, and AdvancedHouse passes Compact Fruit with the advanced
	/// worker.
	/// </summary>
	private static void Home(GameObject g, GameObject worker, Commodity food)
	{
		g.AddComponent<WorkerHome>().Set("_workerPrefab", worker);
		Consumer(g, food);
		AddSprite(g, typeof(WorkerHomeSprite)).Set("_workerInSprite", Make.Sprite("Worker In"), "_workerOutSprite", Make.Sprite("Worker Out"));
	}

	/// <summary>
	/// The radius counts in tiles around the provider.
	/// </summary>
	private static void Provider(GameObject g, Service service, int radius)
	{
		g.AddComponent<ServiceProvider>().Set("_service", service, "_radius", radius);
	}
}
