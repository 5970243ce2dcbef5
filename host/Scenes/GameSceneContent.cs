/*
 * Builds the game scene's objects in code, in the fixed order Build calls its steps. Each step
 * creates GameObjects with Make and fills their serialized fields through Set, passing field names
 * paired with values taken from Prefabs, HostData and GameSetup. AddManagers puts every manager
 * component on one object. AddTechTree turns the HostData rows into Technology children linked by
 * their dependencies, and AddCameraRig builds the cameras and their image effects. GameUiContent
 * then builds the UI, and AddStartingIsland comes last, instantiating the tile prefabs and the
 * Capital prefab. The field names given to Set must match the components' own fields exactly,
 * letter for letter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

// The game scene: the "Managers" unit, the tech tree, the camera rig, the UI (GameUiContent) and the starting
// island. Created in this order so that the Awakes that need another object's Awake find it done.
public static class GameSceneContent
{
	public static void Build()
	{
		AddManagers();
		AddTechTree();
		AddCameraRig();
		GameUiContent.Build();
		AddStartingIsland();
	}

	private static void AddManagers()
	{
		// The tile and building parents are root objects made before the managers so that they can
		// be handed to TileManager and BuildingManager as _tileParent and _buildingParent.
		Transform tileParent = Make.GameObject("TileParent", null).transform;
		Transform buildingParent = Make.GameObject("BuildingParent", null).transform;
		// One object carries every manager component, and each Get<T>().Set call below reaches one
		// of them by its type on this object.
		GameObject managers = Make.GameObject("Managers", null, typeof(WorldManager), typeof(Player), typeof(TileManager), typeof(BuildingManager), typeof(WorkerManager),
			typeof(RegionManager), typeof(ServiceManager), typeof(Pathfinder), typeof(MonolithManager), typeof(ScoutManager), typeof(IslandGenerator),
			typeof(LoadedIslandGenerator), typeof(TechManager), typeof(TutorialManager), typeof(TutorialStepsManager), typeof(KingdomHistoryManager),
			typeof(MusicManager), typeof(NameManager), typeof(IconManager), typeof(PlayerInput));
		managers.Get<TileManager>().Set("_tilePrefabs", Prefabs.Tiles, "_tileDecorationPrefabs", Prefabs.Decorations, "_tileParent", tileParent);
		// No building is passed as initially available here; building prefabs reach the game
		// through the UnlockBuilding components made in AddTechTree and through the tutorial lists
		// below.
		managers.Get<BuildingManager>().Set("_buildingPrefabs", Prefabs.Buildings, "_initialAvailableBuildings", new GameObject[0], "_buildingParent", buildingParent);
		managers.Get<WorkerManager>().Set("_workerPrefab", Prefabs.WorkerPrefab, "_advancedworkerPrefab", Prefabs.AdvancedWorkerPrefab);
		// Only the first 10 entries of Prefabs.Monoliths are passed, the same count as
		// _numMonolithsRequired; GetRange throws if the list holds fewer than 10.
		managers.Get<MonolithManager>().Set("_monolithPrefabs", Prefabs.Monoliths.GetRange(0, 10), "_numMonolithsRequired", 10, "_numStartingMonoliths", 3,
			"_monolithDistanceFromLand", new IntRange(3, 6), "_minutesOfStability", 20f, "_notificationPercentages", new[] { 0.5f, 0.25f, 0.1f });
		managers.Get<ScoutManager>().Set("_scoutPrefab", Prefabs.ScoutPrefab, "_scoutingTime", 60f, "_scoutingTimeIncrease", 15f, "_specialScoutingTime", new[] { 90f, 240f },
			"_guaranteedStartingTileCounts", new[] { 0, 2, 4, 2, 3, 0 });
		// The list repeats types: of its ten entries, three are Plains, two Pasture, two
		// DustFields, two Forest and one Mountains.
		managers.Get<IslandGenerator>().Set("_tileTypes", new[] { TileType.Plains, TileType.Plains, TileType.Plains, TileType.Pasture, TileType.Pasture,
			TileType.DustFields, TileType.DustFields, TileType.Mountains, TileType.Forest, TileType.Forest });
		// Each tutorial island in HostData is a flat int array, and IslandDataOf turns it into an
		// IslandData.
		managers.Get<LoadedIslandGenerator>().Set("_islandData", Array.ConvertAll(HostData.TutorialIslands, IslandDataOf));
		managers.Get<TutorialManager>().Set("_adviceText", HostData.Advice, "_scienceExplanationText", HostData.ScienceExplanation, "_UnlockedWhenSkipping",
			Array.ConvertAll(new[] { typeof(DustTree), typeof(GoopTree), typeof(MineralTree), typeof(FruitTree), typeof(House), typeof(Alchemist) }, Prefabs.Find));
		// A step's null Hud, Categories or Buildings list becomes an empty array, so these fields
		// of a TutorialStepClass are never null; building types become prefabs through
		// Prefabs.Find.
		managers.Get<TutorialStepsManager>().Set("TutorialStepList", Array.ConvertAll(HostData.TutorialSteps, step => new TutorialStepsManager.TutorialStepClass
		{
			message = step.Message,
			HUDEnabled = step.Hud ?? new HUDElement[0],
			BuildingCategoryEnabled = step.Categories ?? new BuildingCategory[0],
			UnlockedBuildings = Array.ConvertAll(step.Buildings ?? new Type[0], Prefabs.Find),
		}));
		// Each bank comes from GameSetup.Bank with a name and a float: 90 for the three music
		// banks and 60 for the ambience bank.
		managers.Get<MusicManager>().Set("_isPlaying", true, "_secondsBetweenJaunts", 60, "_musicDaytimeBank", GameSetup.Bank("MusicDaytime", 90f),
			"_musicWindsweptBank", GameSetup.Bank("MusicWindswept", 90f), "_musicCrumblingBank", GameSetup.Bank("MusicCrumbling", 90f), "_ambienceBank", GameSetup.Bank("Ambience", 60f));
		managers.Get<NameManager>().Set("_commodityNames", HostData.CommodityNames);
		// The destroy-tool cursor gets a new 32 by 32 Texture2D instead of a sprite; the four
		// sprite arrays come from Icons, one per enum member.
		managers.Get<IconManager>().Set("_consumerIconSprite", Make.Sprite("Consumer"), "_producerIconSprite", Make.Sprite("Producer"), "_matterIconSprite", Make.Sprite("Matter"),
			"_questionMarkIconSprite", Make.Sprite("Question Mark"), "_scienceIconSprite", Make.Sprite("Science"), "_destroyToolMouseCursorSprite", new Texture2D(32, 32),
			"_commoditySprites", Icons<Commodity>(), "_serviceSprites", Icons<Service>(), "_technologyTypeSprites", Icons<TechnologyType>(), "_tileIconSprites", Icons<TileType>());
	}

	/// <summary>
	/// Enum.GetNames lists names in ascending value order, so sprite i belongs to the i-th member
	/// by value.
	/// </summary>
	private static Sprite[] Icons<T>() where T : struct, Enum
	{
		return Array.ConvertAll(Enum.GetNames(typeof(T)), Make.Sprite);
	}

	/// <summary>
	/// The array holds records of four ints (x, y, z, tile type), and column(c) takes every fourth
	/// value starting at offset c. For example, {1,2,3,0, 4,5,6,2} has length 8, which makes two
	/// tiles, and column(1) gives {2,5}. Integer division drops a trailing partial record.
	/// </summary>
	private static IslandData IslandDataOf(int[] tiles)
	{
		Func<int, int[]> column = c => Make.Each(tiles.Length / 4, i => tiles[i * 4 + c]);
		return new IslandData { _x = column(0), _y = column(1), _z = column(2), _tileType = column(3) };
	}

	private static void AddTechTree()
	{
		GameObject tree = Make.GameObject("TechTree", null, typeof(TechTree));
		// The made map lets a row name earlier technologies in Needs. A name that has not been
		// made yet throws KeyNotFoundException, so every row must come after its dependencies.
		Dictionary<string, Technology> made = new Dictionary<string, Technology>();
		foreach (var row in HostData.Technologies)
		{
			GameObject go = Make.GameObject(row.Name, tree.transform, typeof(Technology));
			// Grid layout: for column 2 and row 3, x = 0.15 + 1.6 = 1.75 and y = -2.25.
			go.transform.localPosition = new Vector3(0.15f + 0.8f * row.Column, -0.75f * row.Row, 0f);
			Technology tech = go.Get<Technology>();
			Technology[] needs = Array.ConvertAll(row.Needs ?? new string[0], n => made[n]);
			// Each dependency gets one DependencyLine, running from that dependency to this
			// technology.
			tech.Set("_scienceCost", row.Cost, "_technologyType", row.Type, "_dependencyType", row.Rule, "_dependencies", needs,
				"_dependencyLines", Array.ConvertAll(needs, n => new DependencyLine(n, tech)));
			if (row.Text != null)
			{
				tech.Set("_description", row.Text);
			}
			// The runtime type of Unlocks picks the unlock component: an Ability, an int tile
			// count, a Monolith subtype, or else any other Type, which is taken as a building. A
			// value of any other kind fails the cast to Type.
			if (row.Unlocks is Ability)
			{
				go.AddComponent<UnlockAbility>().Set("_ability", row.Unlocks);
			}
			else if (row.Unlocks is int)
			{
				go.AddComponent<IncreaseDiscardableIslandCount>().Set("_additionalTiles", row.Unlocks);
			}
			else if (typeof(Monolith).IsAssignableFrom((Type)row.Unlocks))
			{
				go.AddComponent<UnlockMonolith>().Set("_monolithPrefab", Prefabs.Find((Type)row.Unlocks));
			}
			else
			{
				go.AddComponent<UnlockBuilding>().Set("_buildingPrefab", Prefabs.Find((Type)row.Unlocks));
			}
			// The technology is registered only after it is configured; a duplicate name replaces
			// the earlier entry.
			made[row.Name] = tech;
		}
	}

	private static void AddCameraRig()
	{
		GameObject rig = Make.GameObject("GameCamera", null, typeof(GameCamera), typeof(CameraMousePan), typeof(CameraMouseWheelZoom));
		// The two cameras are children of the rig, so moving the rig moves both.
		rig.transform.position = new Vector3(0f, 0f, -10f);
		rig.Get<CameraMousePan>().Set("_keyboardPanSpeed", 4f, "_edgeScrollSpeed", 10f, "_edgeScrollMargin", 10f);
		GameObject render = Make.GameObject("RenderCamera", rig.transform, typeof(Camera), typeof(RenderCamera), typeof(OverlayRenderer));
		render.Get<RenderCamera>().Set("_stencilShader", Shader.Find("Stencil"));
		// The background is a child of the render camera and moves with it.
		Make.GameObject("Background", render.transform, typeof(MeshRenderer), typeof(BackgroundLayer)).Get<MeshRenderer>().Set("_material", new Material(Shader.Find("Clouds")));
		GameObject effects = Make.GameObject("EffectsCamera", rig.transform, typeof(Camera), typeof(EffectsCamera), typeof(BlurOptimized), typeof(DesaturationFilter));
		effects.Get<EffectsCamera>().Set("_blitMaterial", new Material(Shader.Find("Composite")));
		effects.Get<DesaturationFilter>().Set("_blitMaterial", new Material(Shader.Find("Desaturate")));
	}

	// The Collegium on Plains at the origin, surrounded by a ring of tiles, and a Forest east of the ring (Goop for a first Goop Tree).
	private static void AddStartingIsland()
	{
		HexCoordinate origin = new HexCoordinate(0, 0, 0);
		PlaceTile(origin, TileType.Plains);
		// Neighbour i takes HostData.StartingRing[i], so StartingRing needs at least as many
		// entries as GetNeighbours returns.
		HexCoordinate[] ring = origin.GetNeighbours();
		for (int i = 0; i < ring.Length; i++)
		{
			PlaceTile(ring[i], HostData.StartingRing[i]);
		}
		PlaceTile(new HexCoordinate(2, -2, 0), TileType.Forest);
		// The Capital prefab is placed at the origin, on the Plains tile placed first.
		UnityEngine.Object.Instantiate(Prefabs.Find(typeof(Capital)), origin.GetCartesian(), Quaternion.identity);
	}

	private static void PlaceTile(HexCoordinate coordinate, TileType type)
	{
		// Prefabs.Tiles is indexed by TileType's integer value, so its order must follow the enum.
		UnityEngine.Object.Instantiate(Prefabs.Tiles[(int)type], coordinate.GetCartesian(), Quaternion.identity);
	}
}
