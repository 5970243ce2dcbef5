/*
 * Creates and holds in static fields every prefab that the scenes wire into their serialized
 * fields. Create builds them in dependency order. Decorations come first, because tiles find them
 * by name. Next come the worker prefabs and build sound that the building rows read, then
 * buildings with Zardims appended, then UI prefabs, which reference one another in a chain. Find
 * and Tabs are lookups used both here and by the building table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using static TileType;

// Every prefab the scenes' serialized fields name: tiles, decorations, buildings and Zardims, workers,
// the scout, and the UI elements that pools and panels instantiate.
public static partial class Prefabs
{
	/// <summary>
	/// Indexed by TileType value, because Create builds one tile per TileRows entry in that order.
	/// </summary>
	public static GameObject[] Tiles;
	public static GameObject[] Decorations;
	/// <summary>
	/// The building prefabs in BuildingRows order, followed by every Zardim. Monoliths holds the
	/// Zardims again on their own.
	/// </summary>
	public static List<GameObject> Buildings;
	public static List<GameObject> Monoliths;
	public static GameObject WorkerPrefab, AdvancedWorkerPrefab, ScoutPrefab, PathSegment;
	private static SoundBank BuildSound;
	public static GameObject SaveSlotPrefab, NotificationPrefab, StatusIcon, TechnologyButtonPrefab, PlacementGuide, OverviewTabButton, OverviewColumn;
	public static GameObject StatText, CapabilityRow, FloatingText;
	public static GameObject BuildingCategoryPrefab, BuildingPreviewPrefab, IslandToolPrefab;

	// Decorations: name, hangs under the tile.
	private static readonly (string Name, bool UnderHang)[] DecorationRows =
	{
		("Grass", false), ("Flowers", false), ("Roots", true), ("Tree", false), ("Sapling", false), ("Rocks", false),
	};

	// Tiles in TileType order: display name, description, bundles before depletion (0 = endless), decorations (min, max, names).
	private static readonly (string Name, string Text, int Bundles, int Min, int Max, string[] Decorations)[] TileRows =
	{
		("Plains", "Open land: most buildings stand on Plains.", 0, 0, 2, new[] { "Grass", "Flowers", "Roots" }),
		("Pasture", "Rich grassland where Fruit Trees grow.", 0, 1, 2, new[] { "Grass", "Flowers" }),
		("Dust Fields", "Dust Trees grow here until the dust runs out.", 20, 0, 0, new string[0]),
		("Mountains", "Mineral Trees next to Mountains mine them.", 50, 0, 1, new[] { "Rocks" }),
		("Forest", "Goop Trees next to Forests draw goop from them.", 30, 1, 3, new[] { "Tree" }),
		("Saplings", "Young trees: a Forest soon.", 0, 1, 2, new[] { "Sapling" }),
	};

	/// <summary>
	/// Returns the first prefab, in table order, that has a component of the given type. Zardims
	/// can match because they are in Buildings too. Returns null when no prefab matches.
	/// </summary>
	public static GameObject Find(Type buildingType)
	{
		return Buildings.Find(b => b.GetComponent(buildingType) != null);
	}

	// Info and Stats pages, and the Zardim page for Zardims.
	public static InfoPanelTabType Tabs(bool zardim)
	{
		// Zardims get every tab (the Zardim page included); all other callers get Info and Stats
		// only.
		return zardim ? (InfoPanelTabType)EnumMask.Everything : EnumMask.Create(InfoPanelTabType.Info, InfoPanelTabType.Stats);
	}

	public static void Create()
	{
		// Built first, because TilePrefab finds decorations by their prefab name.
		Decorations = Array.ConvertAll(DecorationRows, row => HeadlessHost.CreatePrefab(row.Name, g =>
		{
			g.layer = Layer.TileTop;
			g.AddComponent<SpriteRenderer>().sprite = Make.Sprite(row.Name);
			g.AddComponent<TileDecoration>().Set("_underHang", row.UnderHang);
		}));
		// Builds one prefab per TileRows entry, cast to TileType by index.
		Tiles = Make.Each(TileRows.Length, i => TilePrefab((TileType)i));
		// Must be set before the building loop, because the Collegium and House lambdas read these
		// fields when they run. The advanced worker moves at 1.5 against 1.
		WorkerPrefab = WorkerPrefabOf("Worker", 1f);
		AdvancedWorkerPrefab = WorkerPrefabOf("Advanced Worker", 1.5f);
		ScoutPrefab = HeadlessHost.CreatePrefab("Scout", g =>
		{
			g.layer = Layer.Actor;
			g.AddComponent<SpriteRenderer>();
			g.AddComponent<Scout>().Set("_movementDir", new Vector2(1f, 1f), "_flightDistance", 10f, "_flightTime", 3f, "_animation", Make.Animation("Scout", 2), "_animTime", 0.5f);
		});
		PathSegment = HeadlessHost.CreatePrefab("Path Segment", g => g.AddComponent<SpriteRenderer>());
		// Also needed before the loop, since BuildingPrefab gives every building that costs more
		// than 0 this sound.
		BuildSound = GameSetup.Bank("Build", 1f);
		Buildings = new List<GameObject>();
		foreach (var row in BuildingRows)
		{
			Buildings.Add(BuildingPrefab(row.Type, row.Category, row.Level, row.On, row.Cost, row.Text, row.Parts));
		}
		Monoliths = new List<GameObject>(Array.ConvertAll(MonolithRows, MonolithPrefab));
		// Zardims go after the ordinary buildings, so Find returns an ordinary building before any
		// Zardim.
		Buildings.AddRange(Monoliths);
		// UI comes last; none of the prefabs above depend on it.
		CreateUiElements();
	}

	private static GameObject TilePrefab(TileType type)
	{
		// Mountains, for example, get 50 bundles, a depletable component that turns the tile into
		// Plains, and 0 to 1 Rocks decorations.
		var row = TileRows[(int)type];
		return HeadlessHost.CreatePrefab(type.ToString(), g =>
		{
			g.AddComponent<Tile>().Set("_tileType", type);
			g.Get<SelectableObject>().Set("_icon", Make.Sprite(row.Name), "_displayName", row.Name, "_applicableTabs", Tabs(false));
			g.Get<Description>().Set("_text", row.Text);
			GameObject sprite = Make.GameObject("Sprite", g.transform, typeof(SpriteRenderer));
			sprite.layer = Layer.Tile;
			sprite.Get<SpriteRenderer>().sprite = Make.Sprite(row.Name);
			sprite.AddComponent<TileSprite>().Set("_topSpriteRenderer", Make.Renderer("Top", sprite.transform, Layer.TileTop, row.Name + " Top"));
			sprite.AddComponent<TileSpriteCrumbler>();
			if (row.Bundles > 0)
			{
				g.AddComponent<DepletableTile>().Set("_maxBundles", row.Bundles);
				g.AddComponent<ReplaceTileWhenDepleted>().Set("_replacementTile", Plains);
			}
			if (row.Max > 0)
			{
				g.AddComponent<SpawnDecorations>().Set("_minimumDecorations", row.Min, "_maximumDecorations", row.Max,
					"_spawnableDecorations", Array.ConvertAll(row.Decorations, n => new GameObjectFloatPair(Array.Find(Decorations, d => d.name == n), 1f)));
			}
		});
	}

	/// <summary>
	/// Both worker kinds share this layout and differ only in speed and walk animation name. Each
	/// per-direction array holds six entries.
	/// </summary>
	private static GameObject WorkerPrefabOf(string name, float speed)
	{
		return HeadlessHost.CreatePrefab(name, g =>
		{
			g.layer = Layer.Actor;
			g.AddComponent<Worker>();
			g.Get<PathFollower>().Set("_moveSpeed", speed);
			Transform sprite = Make.GameObject("Sprite", g.transform).transform;
			sprite.gameObject.AddComponent<WorkerSprite>().Set(
				"_workerSprite", Make.Renderer("Worker", sprite, Layer.Actor),
				"_cartSprite", Make.Renderer("Cart", sprite, Layer.Actor),
				"_heldCommoditySprite", Make.Renderer("Held Commodity", sprite, Layer.Actor),
				"_movementAnimations", Make.Each(6, i => Make.Animation(name + " Walk", 4)),
				"_cartDirections", Make.Each(6, i => Make.Animation("Cart", 1)),
				"_commodityPosition", Make.Each(6, i => new Vector2(0f, 0.2f)),
				"_fullAnimLength", 1f);
		});
	}

	/// <summary>
	/// The RectTransform and UI layer come first, then the listed components, and build runs last
	/// so it can Get them.
	/// </summary>
	private static GameObject UiPrefab(string name, Action<GameObject> build, params Type[] components)
	{
		return HeadlessHost.CreatePrefab(name, g =>
		{
			g.AddComponent<RectTransform>();
			g.layer = Make.UiLayer;
			foreach (Type type in components)
			{
				g.AddComponent(type);
			}
			build(g);
		});
	}

	/// <summary>
	/// The label child is created before build runs, so GetComponentInChildren&lt;Text&gt; in build
	/// finds this label; the button root itself has only Image and Button. SaveSlot and
	/// TechnologyButton rely on this for their name text.
	/// </summary>
	private static GameObject ButtonPrefab(string name, string label, Action<GameObject> build, params Type[] components)
	{
		return UiPrefab(name, g =>
		{
			Make.Label("Text", g.transform, label);
			build(g);
		}, new[] { typeof(Image), typeof(Button) }.Concat(components).ToArray());
	}

	private static void CreateUiElements()
	{
		SaveSlotPrefab = ButtonPrefab("Save Slot", "Slot", g =>
		{
			Transform names = Make.Ui("Stat Names", g.transform).transform;
			Transform stats = Make.Ui("Stats", g.transform).transform;
			Make.Label("Play Time", names, "Play time");
			// The stat names and their value labels sit under separate parents, which are passed
			// to SaveSlot as _statNameParent and _statParent.
			Make.Label("Zardim", names, "Zardim");
			Make.Label("Tiles", names, "Tiles");
			g.Get<SaveSlot>().Set("_slotNumberText", g.GetComponentInChildren<Text>(), "_mainText", Make.Label("Main", g.transform, ""),
				"_playTimeText", Make.Label("Play Time", stats, ""), "_monolithsText", Make.Label("Zardim", stats, ""), "_tilesText", Make.Label("Tiles", stats, ""),
				"_statNameParent", names, "_statParent", stats);
		}, typeof(SaveSlot));
		NotificationPrefab = ButtonPrefab("Notification", "", g =>
		{
			((RectTransform)g.transform).sizeDelta = new Vector2(300f, 40f);
			// Five duration choices, in seconds.
			g.Get<Notification>().Set("_durations", new[] { 5f, 8f, 12f, 20f, 30f });
		}, typeof(CanvasGroup), typeof(Tooltip), typeof(Notification));
		StatusIcon = UiPrefab("Status Icon", g =>
		{
			Image icon = Make.Image("Icon", g.transform);
			icon.gameObject.AddComponent<Tooltip>();
			g.AddComponent<BuildingStatusIconDisplay>().Set("_iconImage", icon);
		});
		// A local object, reached only through the technology button's _dependencyLinePrefab.
		GameObject dependencyLine = UiPrefab("Dependency Line", g => { }, typeof(UILineRenderer));
		TechnologyButtonPrefab = ButtonPrefab("Technology Button", "", g => g.Get<TechnologyButton>().Set(
			"_dependencyLinePrefab", dependencyLine, "_progressFillImage", Make.Image("Progress", g.transform), "_selectedBorderImage", Make.Image("Border", g.transform),
			"_iconBackgroundImage", Make.Image("Icon Background", g.transform), "_iconImage", Make.Image("Icon", g.transform), "_typeIconImage", Make.Image("Type Icon", g.transform),
			"_nameText", g.GetComponentInChildren<Text>(), "_costText", Make.Label("Cost", g.transform, ""),
			"_completeColour", new Color(0.4f, 0.8f, 0.4f), "_disabledTextColour", Color.gray, "_typeColours", HostData.TechTypeColours), typeof(TechnologyButton));
		OverviewTabButton = ButtonPrefab("Overview Tab Button", "", g => { }, typeof(OverviewPanelTabButton));
		OverviewColumn = UiPrefab("Commodity Column", g =>
		{
			Image icon = Make.Image("Icon", g.transform);
			g.Get<CommodityOverviewColoumn>().Set("_image", icon, "_tooltip", icon.gameObject.AddComponent<Tooltip>());
			foreach (string field in new[] { "_numProducersText", "_numConsumersText", "_avgProductionTimeText", "_avgConsumerWaitTimeText", "_avgWorkerWaitTimeText", "_avgTravelDistanceText", "_avgProducerUptimeText", "_avgConsumerUptimeText" })
			{
				// Each label is named after its field without the underscore and "Text":
				// "_numProducersText" becomes "numProducers".
				g.Get<CommodityOverviewColoumn>().Set(field, Make.Label(field.Substring(1).Replace("Text", ""), g.transform, ""));
			}
		}, typeof(CommodityOverviewColoumn));
		// The previews form a chain built inner-first. The tile preview goes into the island
		// preview, and that goes into IslandTool. BuildingPreviewPrefab goes into the build tool,
		// the build tool into the subcategory display, and that into BuildingCategoryPrefab. Each
		// must exist before the one that references it.
		GameObject tilePreview = HeadlessHost.CreatePrefab("Tile Preview", g =>
		{
			Make.Renderer("Base", g.transform, Layer.Tile);
			Make.Renderer("Top", g.transform, Layer.TileTop);
			g.AddComponent<TilePreview>().Set("_validColour", new Color(1f, 1f, 1f, 0.6f), "_invalidColour", new Color(1f, 0.2f, 0.2f, 0.6f), "_discardableColour", new Color(1f, 0.6f, 0.2f, 0.6f));
		});
		GameObject islandPreview = HeadlessHost.CreatePrefab("Island Preview", g => g.AddComponent<IslandPreview>().Set("_tilePreviewPrefab", tilePreview));
		BuildingPreviewPrefab = HeadlessHost.CreatePrefab("Building Preview", g => g.AddComponent<BuildingPreview>().Set("_validColour", new Color(1f, 1f, 1f, 0.6f), "_invalidColour", new Color(1f, 0.2f, 0.2f, 0.6f)));
		GameObject buildTool = ButtonPrefab("Build Tool", "", g =>
		{
			g.Get<BuildTool>().Set("_buildingPreviewPrefab", BuildingPreviewPrefab, "_iconImage", Make.Image("Icon", g.transform));
			g.Get<SelectableObject>().Set("_applicableTabs", Tabs(false));
		}, typeof(BuildTool), typeof(BuildToolSelectableObject), typeof(Description), typeof(Tooltip));
		GameObject subcategory = UiPrefab("Building Subcategory", g => g.Get<BuildingSubcategoryDisplay>().Set(
			"_headerText", Make.Label("Header", g.transform, ""), "_toolParent", Make.Ui("Tools", g.transform).transform, "_buildToolPrefab", buildTool), typeof(BuildingSubcategoryDisplay));
		BuildingCategoryPrefab = UiPrefab("Building Category", g => g.Get<BuildingCategoryDisplay>().Set("_subcategoryDisplayPrefab", subcategory), typeof(BuildingCategoryDisplay));
		IslandToolPrefab = ButtonPrefab("Island Tool", "Island", g =>
		{
			g.Get<IslandTool>().Set("_islandPreviewPrefab", islandPreview);
			// Unlike a build tool, the island tool's info panel opens only the Info tab.
			g.Get<SelectableObject>().Set("_displayName", "Island", "_applicableTabs", EnumMask.Create(InfoPanelTabType.Info));
			g.Get<Description>().Set("_text", "Place this island: click the map; Space or the rotate buttons turn it.");
		}, typeof(IslandTool), typeof(SelectableObject), typeof(Description), typeof(Tooltip));
		PlacementGuide = UiPrefab("Placement Guide", g =>
		{
			g.Get<PlacementGuideDisplay>().Set("_text", Make.Label("Text", g.transform, ""), "_iconImage", Make.Image("Icon", g.transform), "_invalidIcon", Make.Image("Invalid", g.transform));
		}, typeof(PlacementGuideDisplay));
		StatText = UiPrefab("Stat", g => { }, typeof(Text));
		FloatingText = UiPrefab("Floating Text", g => { }, typeof(Text));
		// The Tooltip sits on the child image, not on the row's Text.
		CapabilityRow = UiPrefab("Capability", g => Make.Image("Sprite", g.transform).gameObject.AddComponent<Tooltip>(), typeof(Text));
	}
}
