/*
 * Registers live buildings and their components by type, maps prefabs by building type and by
 * name, and tracks which prefabs are unlocked and not yet shown as new. Awake builds the prefab
 * maps. RegisterBuilding links a building to the tile under it and indexes it, and
 * DeregisterBuilding undoes that. Both refresh neighbouring roads. Construction spends matter
 * before instantiating a prefab. Destruction refuses the Capital and Monolith types.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class BuildingManager : SingletonBehaviour<BuildingManager>
{
	[SerializeField]
	private GameObject[] _buildingPrefabs;

	[SerializeField]
	private GameObject[] _initialAvailableBuildings;

	[SerializeField]
	private Transform _buildingParent;

	/// <summary>
	/// The list and both type collections are kept in step by RegisterBuilding and
	/// DeregisterBuilding.
	/// </summary>
	private List<Building> _buildings = new List<Building>();
	private TypeInstanceCollection<Building> _buildingsByType = new TypeInstanceCollection<Building>();
	private TypeInstanceCollection<BuildingComponent> _buildingComponentsByType = new TypeInstanceCollection<BuildingComponent>();
	/// <summary>
	/// Keyed by exact concrete type; Dictionary.Add throws in Awake if two prefabs share a building
	/// type or sanitised name.
	/// </summary>
	private Dictionary<Type, GameObject> _buildingPrefabDictionary = new Dictionary<Type, GameObject>();
	private Assembly _buildingAssembly = typeof(Building).Assembly;
	private List<GameObject> _availableBuildings = new List<GameObject>();
	/// <summary>
	/// Prefabs whose new state has not yet been read; IsBuildingPrefabNew consumes the flag.
	/// </summary>
	private List<GameObject> _newlyAddedBuildings = new List<GameObject>();
	private Dictionary<string, Type> _nameTypeMapping = new Dictionary<string, Type>();

	public List<Building> AllBuildings { get { return _buildings; } }
	public GameObject[] AllBuildingPrefabs { get { return _buildingPrefabs; } }
	public GameObject[] InitialAvailableBuildings { get { return _initialAvailableBuildings; } }
	public List<GameObject> AvailableBuildingPrefabs { get { return _availableBuildings; } }

	public override void Awake()
	{
		base.Awake();

		for (int i = 0; i < _buildingPrefabs.Length; i++)
		{
			// GetType gives the prefab's concrete Building subclass, not Building itself.
			Type buildingType = _buildingPrefabs[i].GetComponent<Building>().GetType();
			_buildingPrefabDictionary.Add(buildingType, _buildingPrefabs[i]);
			_nameTypeMapping.Add(_buildingPrefabs[i].GetSanitisedName(), buildingType);
		}

		for (int i = 0; i < _initialAvailableBuildings.Length; i++)
		{
			_availableBuildings.Add(_initialAvailableBuildings[i]);
			// Initially available buildings also start flagged as new.
			_newlyAddedBuildings.Add(_initialAvailableBuildings[i]);
		}
	}

	public List<GameObject> GetBuildingPrefabs(BuildingCategory category, BuildingSubcategory subcategory)
	{
		List<GameObject> buildingsForMenu = new List<GameObject>();

		for (int i = 0; i < _buildingPrefabs.Length; i++)
		{
			Building building = _buildingPrefabs[i].GetComponent<Building>();

			if (building.Category == category && building.Subcategory == subcategory)
			{
				buildingsForMenu.Add(_buildingPrefabs[i]);
			}
		}

		return buildingsForMenu;
	}

	public void RegisterBuilding(Building building)
	{
		// The tile and building are linked before RefreshSurroundingRoads, so neighbouring roads
		// refresh after the tile already holds the building.
		Tile tile = SingletonBehaviour<TileManager>.Instance.GetTileAtPosition(building.transform.position);
		building.AttachToTile(tile);
		tile.AttachBuilding(building);
		building.transform.parent = _buildingParent;
		RefreshSurroundingRoads(building.Tile);
		_buildingsByType.Add(building);

		BuildingComponent[] buildingComponents = building.GetComponents<BuildingComponent>();
		for (int i = 0; i < buildingComponents.Length; i++)
		{
			_buildingComponentsByType.Add(buildingComponents[i]);
		}

		_buildings.Add(building);
	}

	public void DeregisterBuilding(Building building)
	{
		_buildings.Remove(building);
		// The tile is detached before the refresh, mirroring RegisterBuilding.
		building.Tile.DetachBuilding();
		RefreshSurroundingRoads(building.Tile);
		_buildingsByType.Remove(building);


		BuildingComponent[] buildingComponents = building.GetComponents<BuildingComponent>();
		for (int i = 0; i < buildingComponents.Length; i++)
		{
			_buildingComponentsByType.Remove(buildingComponents[i]);
		}
	}

	public bool IsBuildingPrefabUnlocked(GameObject buildingPrefab)
	{
		return _availableBuildings.Contains(buildingPrefab);
	}

	public bool IsBuildingPrefabNew(GameObject buildingPrefab)
	{
		// Read-and-clear: the first call for a newly added prefab returns true, and later calls
		// return false.
		bool isNew = _newlyAddedBuildings.Contains(buildingPrefab);
		_newlyAddedBuildings.Remove(buildingPrefab);
		return isNew;
	}

	public T[] GetBuildings<T>() where T : Building
	{
		return _buildingsByType.GetInstances<T>(true);
	}

	public T[] GetBuildingComponents<T>() where T : BuildingComponent
	{
		return _buildingComponentsByType.GetInstances<T>(true);
	}

	public GameObject GetBuildingPrefab<T>() where T : Building
	{
		// Throws KeyNotFoundException when no prefab was registered for T.
		return _buildingPrefabDictionary[typeof(T)];
	}

	public GameObject GetBuildingPrefab(string typeName)
	{
		// The split name is tried first against sanitised prefab names, then as an assembly type
		// name with the spaces removed.
		typeName = typeName.SplitCamelCase();

		if (_nameTypeMapping.ContainsKey(typeName))
		{
			return _buildingPrefabDictionary[_nameTypeMapping[typeName]];
		}
		else
		{
			// If the type exists but has no prefab, the error is logged and the indexer below then
			// throws KeyNotFoundException.
			if (!_buildingPrefabDictionary.ContainsKey(_buildingAssembly.GetType(typeName.Replace(" ", string.Empty))))
			{
				Debug.LogError("No prefab assigned for: " + typeName);
			}

			return _buildingPrefabDictionary[_buildingAssembly.GetType(typeName.Replace(" ", string.Empty))];
		}
	}

	public void RefreshSurroundingRoads(Tile tile)
	{
		Tile[] neighbours = SingletonBehaviour<TileManager>.Instance.GetNeighbours(tile);
		for (int i = 0; i < neighbours.Length; i++)
		{
			// Exact type match, so subclasses of Road are not refreshed.
			if (neighbours[i].HasBuilding && neighbours[i].Building.GetType() == typeof(Road))
			{
				RoadSprite roadSprite = neighbours[i].Building.GetComponentInChildren<RoadSprite>();
				if (roadSprite != null)
				{
					roadSprite.RefreshConnections();
				}
			}
		}
	}

	public bool TryDestroyBuilding(Building building)
	{
		// Capital matches exactly, while Monolith also covers its subclasses; these buildings stay
		// untouched and false is returned.
		if (building.GetType() == typeof(Capital) || typeof(Monolith).IsAssignableFrom(building.GetType()))
		{
			return false;
		}
		else
		{
			Tile oldTile = building.Tile;
			// Object.Destroy takes effect at the end of the frame, so the building still exists
			// when the world event fires.
			Destroy(building.gameObject);
			SingletonBehaviour<WorldManager>.Instance.TriggerWorldEvent(WorldEvent.BuildingChange);
			return true;
		}
	}

	public void TryConstructBuilding(GameObject buildingPrefab, Tile tile)
	{
		Building newBuilding = buildingPrefab.GetComponent<Building>();

		// Short-circuit: matter is spent only if the tile accepts the building.
		bool canBuild = newBuilding.CanBeBuiltOnTile(tile) && SingletonBehaviour<Player>.Instance.TrySpendMatter(newBuilding.MatterCost);

		if (canBuild)
		{
			SingletonBehaviour<UIManager>.Instance.ShowFloatingText(
				"-" + newBuilding.MatterCost + " " + Symbols.Matter,
				tile.transform.position);

			Instantiate(buildingPrefab, tile.transform.position, Quaternion.identity);
		}
	}

	public void AddAvailableBuilding(GameObject prefab)
	{
		// Repeat unlocks are ignored, so the button pulses only on the first unlock.
		if (_availableBuildings.Contains(prefab) == false)
		{
			_availableBuildings.Add(prefab);
			_newlyAddedBuildings.Add(prefab);

			Building building = prefab.GetComponent<Building>();

			if (building != null)
			{
				SingletonBehaviour<UIManager>.Instance.SetButtonPulsing(building.Category);
			}
		}
	}
}
