/*
 * Holds the static game data that the host hands to scenes and prefabs: commodity names, tech-type
 * colours, sound bank names, build info, tutorial and advice texts, the tech tree, the tutorial
 * islands and the starting ring. Most tables are read by position, so order carries meaning. Sound
 * banks are matched to cue numbers, tutorial steps and advice lines to their milestones, and tech
 * prerequisites to names.
 */
using System;
using UnityEngine;
using H = HUDElement;
using T = TechnologyType;

// Game data: the tech tree, the tutorial and advice texts, the tutorial islands, the sound banks, the build info and the
// commodity names.
public static class HostData
{
	/// <summary>
	/// These are the display names of the eight commodities used in the building table, raw ones
	/// first and refined ones after.
	/// </summary>
	public static readonly string[] CommodityNames = { "Dust", "Goop", "Minerals", "Fruit", "Refined Dust", "Distilled Goop", "Metal", "Compact Fruit" };

	/// <summary>
	/// Four colours, passed as _typeColours to the technology button prefab in Prefabs.
	/// </summary>
	public static readonly Color[] TechTypeColours = { new Color(0.3f, 0.5f, 0.9f), new Color(0.9f, 0.6f, 0.2f), new Color(0.6f, 0.3f, 0.8f), new Color(0.3f, 0.7f, 0.4f) };

	// Resources.LoadAll<SoundBank>("") order = sound cue number (12 pickup, 13 delivery, 14 production, 16/17 notifications, 22 popup).
	public static readonly string[] SoundBanks =
	{
		"ButtonPress", "BuildButtonPress", "Click", "Place", "DeniedPurchase", "SockMonolith", "ResearchComplete", "CustomFaketro",
		"Spare8", "Spare9", "Spare10", "Spare11", "Pickup", "Delivery", "ProductionComplete", "Spare15", "Notification", "Disaster",
		"Spare18", "Spare19", "Spare20", "Spare21", "PopupOpen",
	};

	// BuildInfo: prefix, major, minor, save format, "I would buy this" page, feedback page, mailing list page.
	public static readonly object[] BuildInfo = { "_versionPrefix", "alpha", "_majorVersion", 0, "_minorVersion", 7, "_saveFormatVersion", 1,
		"_iWouldBuyThisURL", "https://example.com/floating-islands/buy", "_feedbackPageURL", "https://example.com/floating-islands/feedback",
		"_mailingListSingupURL", "https://example.com/floating-islands/news" };

	// One per TutorialMilestone: message, HUD elements shown, building categories shown, buildings unlocked.
	public static readonly (string Message, H[] Hud, BuildingCategory[] Categories, Type[] Buildings)[] TutorialSteps =
	{
		("Welcome to the Collegium, the last stable rock of a sky that is falling apart. Your people look to you to hold the islands together.", null, null, null),
		("Your scouts found an island! Open the scouting panel and place it next to the Collegium.", new[] { H.IslandTools }, null, null),
		("Well placed. Islands bring new land: Dust Fields, Forests, Mountains and Pasture.", null, null, null),
		("Matter pays for everything you build. Deliver goods to the Collegium to earn it.", new[] { H.Resources }, null, null),
		("Build a Dust Tree on Dust Fields: it grows Dust.", null, new[] { BuildingCategory.Resources }, new[] { typeof(DustTree) }),
		("Workers only walk on roads. Connect the Dust Tree to the Collegium with a road.", new[] { H.RoadTool, H.DestroyTool }, null, null),
		("Click a building to see what it does and how well it works.", new[] { H.InfoPanel }, null, null),
		("Workers carry goods to where they are needed; whatever nobody needs becomes Matter at the Collegium.", null, null, new[] { typeof(GoopTree), typeof(MineralTree) }),
		("Scouts keep finding islands. Place them to grow your land.", null, null, null),
		("Your land grows, but one worker is not enough.", null, null, null),
		("Build Houses for more workers, and Fruit Trees on Pasture to feed them.", null, new[] { BuildingCategory.Society }, new[] { typeof(House), typeof(FruitTree) }),
		("Use the speed buttons to make time pass faster or to pause.", new[] { H.SpeedControls }, null, null),
		("Careful: faster time also drains the islands' stability faster.", null, null, null),
		("Your workers are fed. Fed workers can support science.", null, null, null),
		("Build an Alchemist: it turns Goop into science.", new[] { H.TechTree }, null, new[] { typeof(Alchemist) }),
		("Science is flowing. Pick a research in the tech tree.", null, null, null),
		("Technologies unlock new buildings and abilities. Research takes time; more science producers make it faster.", null,
			new[] { BuildingCategory.Refining, BuildingCategory.Services }, null),
		("The islands are destabilising! Zardims hold them together. Connect a Zardim to the Collegium by road before time runs out.",
			new[] { H.MonolithDisplay, H.Overview, H.Advisor, H.Visualizations }, null, null),
		("A Zardim is connected. Select it and activate it.", null, null, null),
		("Each Zardim grants a bonus when activated; the more stable the islands, the better the bonus.", null, null, null),
		("Research Zardim Scouting to find more of them. Activate 10 Zardims to save the islands.", null, null, null),
	};

	// One per AdviceMilestone.
	public static readonly string[] Advice =
	{
		"Stability is critical: connect a Zardim to the Collegium now!",
		"Place your starting islands from the scouting panel.",
		"Build a Dust Tree on Dust Fields and connect it to the Collegium by road.",
		"Build an Alchemist to start research.",
		"Sandbox: build freely, stability never runs out.",
		"Build a road to a Zardim and activate it.",
		"Research Zardim Scouting to find more Zardims.",
		"Keep connecting Zardims: 10 will save the islands.",
		"The world is stable. Well done!",
	};

	/// <summary>
	/// The one piece of explanatory text here stored as a const rather than a table.
	/// </summary>
	public const string ScienceExplanation = "Science buildings turn goods into science; science completes the research chosen in the tech tree.";

	// Tech tree: name, type, science cost, column and row of the layout, dependencies, dependency type, what it unlocks
	// (a building or Zardim type, an Ability, or a number of discardable island tiles).
	public static readonly (string Name, T Type, int Cost, int Column, int Row, string[] Needs, DependencyType Rule, object Unlocks, string Text)[] Technologies =
	{
		("Matter Silo", T.Building, 2, 0, 0, null, 0, typeof(MatterSilo), null),
		("Well Tree", T.Building, 2, 1, 0, null, 0, typeof(WellTree), null),
		("Quick Scouting", T.Ability, 2, 2, 0, null, 0, Ability.QuickScouting, "Pay Matter to finish the current scouting mission 100 times faster."),
		("Zardim Scouting", T.Ability, 3, 3, 0, null, 0, Ability.MonolithScouting, "Send scouts to search for Zardims."),
		("!<Dust>! Refinery", T.Building, 4, 0, 1, null, 0, typeof(DustRefinery), null),
		("!<Goop>! Distillery", T.Building, 4, 1, 1, null, 0, typeof(GoopDistillery), null),
		("Mineral Smelter", T.Building, 4, 2, 1, null, 0, typeof(MineralSmelter), null),
		("Fruit Compactor", T.Building, 4, 3, 1, null, 0, typeof(FruitCompactor), null),
		("Fertilizer", T.Building, 6, 0, 2, new[] { "Well Tree" }, 0, typeof(Fertilizer), null),
		("Green House", T.Building, 6, 1, 2, new[] { "Well Tree" }, 0, typeof(GreenHouse), null),
		("Single Tile Scouting", T.Ability, 4, 2, 2, new[] { "Quick Scouting" }, 0, Ability.SingleTileScouting, "Send scouts to find single tiles."),
		("Bulk Scouting I", T.Upgrade, 4, 3, 2, new[] { "Quick Scouting" }, 0, 2, "Discard 2 more overlapping tiles when placing an island."),
		("Refrigeration Plant", T.Building, 6, 4, 2, new[] { "Fruit Compactor" }, 0, typeof(RefrigerationPlant), null),
		("Advanced !<Dust>! Zardim", T.Zardim, 8, 0, 3, new[] { "!<Dust>! Refinery" }, 0, typeof(AdvancedDustProductionMonolith), "Zardims that boost !<RefinedDust>! production can now be found."),
		("Power Plant", T.Building, 6, 1, 3, new[] { "!<Goop>! Distillery" }, 0, typeof(PowerPlant), null),
		("Advanced Mineral Zardim", T.Zardim, 8, 2, 3, new[] { "Mineral Smelter" }, 0, typeof(AdvancedMineralProductionMonolith), "Zardims that boost !<Metal>! production can now be found."),
		("Bulk Scouting II", T.Upgrade, 8, 3, 3, new[] { "Bulk Scouting I" }, 0, 2, "Discard 2 more overlapping tiles when placing an island."),
		("Advanced Fruit Zardim", T.Zardim, 8, 4, 3, new[] { "Fruit Compactor" }, 0, typeof(AdvancedFruitProductionMonolith), "Zardims that boost !<CompactFruit>! production can now be found."),
		("Metallurgist", T.Building, 8, 0, 4, new[] { "Mineral Smelter", "!<Dust>! Refinery" }, 0, typeof(Metallurgist), null),
		("Advanced !<Goop>! Zardim", T.Zardim, 8, 1, 4, new[] { "!<Goop>! Distillery" }, 0, typeof(AdvancedGoopProductionMonolith), "Zardims that boost !<DistilledGoop>! production can now be found."),
		("Laboratory", T.Building, 8, 2, 4, new[] { "Power Plant", "Mineral Smelter" }, 0, typeof(Laboratory), null),
		("Fruit Infuser", T.Building, 8, 3, 4, new[] { "Fruit Compactor", "!<Goop>! Distillery" }, 0, typeof(FruitInfuser), null),
		("Advanced House", T.Building, 10, 4, 4, new[] { "Fruit Compactor" }, 0, typeof(AdvancedHouse), null),
		("Matter Extractor", T.Building, 10, 0, 5, new[] { "Mineral Smelter" }, 0, typeof(MatterExtractor), null),
		("UrZardim", T.Building, 20, 2, 5, new[] { "Laboratory", "Advanced House" }, DependencyType.RequiresAll, typeof(GoalBuilding), null),
	};

	// Tutorial islands (LoadedIslandGenerator): x, y, z, TileType per tile; island 0 comes first in the tutorial.
	public static readonly int[][] TutorialIslands =
	{
		new[] { 0, 0, 0, 2, 1, -1, 0, 2, 0, -1, 1, 0, 1, 0, -1, 0 },
		new[] { 0, 0, 0, 4, 1, -1, 0, 4, -1, 1, 0, 0, 0, 1, -1, 1 },
		new[] { 0, 0, 0, 1, 1, -1, 0, 1, 0, -1, 1, 0, -1, 0, 1, 0, 1, 0, -1, 2 },
		new[] { 0, 0, 0, 3, 1, -1, 0, 3, -1, 1, 0, 0, 0, 1, -1, 2 },
		new[] { 0, 0, 0, 0, 1, -1, 0, 0, -1, 1, 0, 0, 0, -1, 1, 4, 1, 0, -1, 1 },
	};

	// Starting island: the Collegium's Plains at the origin and a ring of six tiles.
	public static readonly TileType[] StartingRing = { TileType.Plains, TileType.DustFields, TileType.Plains, TileType.Pasture, TileType.DustFields, TileType.Plains };
}
