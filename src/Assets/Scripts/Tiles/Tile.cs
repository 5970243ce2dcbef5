/*
 * A Tile is one hex cell of the world. On Awake it snaps onto its hex coordinate and registers
 * with TileManager and WorldManager, and OnDestroy undoes both registrations. While
 * MonolithManager reports crumbling, health drains each frame at a rate set by the stability that
 * RecalculateStability derives from neighbours and buildings, and the tile crumbles at zero. The
 * tile also tracks an attached building, its regions and its decorations, whose names are saved so
 * Start can rebuild them during loading.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

[SelectionBase]
[RequireComponent(typeof(SelectableObject), typeof(Description))]
public class Tile : MonoBehaviour {
	[SerializeField] private TileType _tileType;

	private Building _building;
	private Description _description;
	private HexCoordinate _coordinate;
	private List<Region> _regions = new List<Region>();
	private TileSprite _tileSprite;
	private TileSpriteCrumbler _tileCrumbler;
	private IBuildingAttachmentListener[] _attachmentListeners;
	private List<TileDecoration> _decorations = new List<TileDecoration>();
	private float _timeTillCrumble;
	/// <summary>
	/// Set only by RecalculateStability; a value of 1 or more stops decay in Update.
	/// </summary>
	private float _stability;
	private Duration _dropDuration;
	/// <summary>
	/// Counts up to 6 and then stops, so the decoration checks in Update run exactly once, on the
	/// fifth call.
	/// </summary>
	private int updateCounter = 0;

	/// <summary>
	/// Saved prefab names of the decorations, kept in step with _decorations by
	/// UpdateDecorationMetaData and read by Start while loading.
	/// </summary>
	[SaveField] private string[] _decorationNames = new string[0];
	/// <summary>
	/// Awake adds a random 0 to 0.2 to this value, so a new tile starts with health between 1 and
	/// 1.2.
	/// </summary>
	[SaveField] private float _health = 1;

	public string Description {
		get { return _description.Text; }
	}
	public TileType TileType {
		get { return _tileType; }
	}
	public Building Building {
		get { return _building; }
	}
	public bool HasBuilding {
		get { return _building != null; }
	}
	public HexCoordinate Coordinate {
		get { return _coordinate; }
	}
	public int NumConnectedRegions {
		get { return _regions.Count; }
	}
	public ReadOnlyCollection<Region> ConnectedRegions {
		get { return _regions.AsReadOnly(); }
	}
	public TileSprite TileSprite {
		get { return _tileSprite; }
	}
	public float Health {
		get { return _health; }
	}
	public float TimeTillCrumble {
		get { return _timeTillCrumble; }
	}
	public float Stability {
		get { return _stability; }
	}

	private void Awake() {
		_attachmentListeners = GetComponents<IBuildingAttachmentListener>();
		_description = GetComponent<Description>();
		_tileSprite = GetComponentInChildren<TileSprite>();
		_tileCrumbler = _tileSprite.gameObject.GetComponent<TileSpriteCrumbler>();
		gameObject.name = _tileType.ToString();
		// The coordinate is taken from the placed position, and then the transform is moved to
		// that cell's exact point, so the tile is registered and drawn at the same cell.
		_coordinate = HexCoordinate.FromCartesian(transform.position);
		transform.position = _coordinate.GetCartesian();
		TileManager.Instance.RegisterTile(_coordinate, this);
		WorldManager.Instance.RegisterWorldListener(gameObject);
		_health += UnityEngine.Random.Range(0, 0.2F);
		// OnDestroy fires the same pair of events when the tile goes away.
		WorldManager.Instance.TriggerWorldEvent(WorldEvent.TileChange);
		WorldManager.Instance.TriggerWorldEvent(WorldEvent.ServiceChange);
	}
	public void Start() {
		// Decorations are rebuilt from the saved names only while a scene is loading; otherwise
		// SpawnDecorations picks them at random.
		if (SceneLoader.Instance.IsCurrentlyLoading) {
			// The loop walks a copy because RegisterDecoration rebuilds _decorationNames from the
			// live list.
			string[] decorationNames = new string[_decorationNames.Length];
			_decorationNames.CopyTo(decorationNames, 0);
			for (int i = 0; i < decorationNames.Length; i++) {
				GameObject prefab = TileManager.Instance.GetDecorationPrefab(decorationNames[i]);
				if (prefab != null) {
					Instantiate(prefab, transform.position, Quaternion.identity);
				} else {
					Debug.LogError("could not fine a decoration named \"" + decorationNames[i] + "\" in the TileManager");
				}
			}
		}
	}
	/// <summary>
	/// Makes the NorthEast and NorthWest neighbours recheck their lower decorations, since this
	/// tile may now fill one of their lower slots.
	/// </summary>
	private void UpdateTopNeighborDecorations() {
		HexCoordinate neighborCoord = _coordinate + HexCoordinate.NorthEast;
		if (!TileManager.Instance.IsPositionEmpty(neighborCoord)) {
			TileManager.Instance.GetTileAtPosition(neighborCoord).UpdateLowerDecorationStatus();
		}
		neighborCoord = _coordinate + HexCoordinate.NorthWest;
		if (!TileManager.Instance.IsPositionEmpty(neighborCoord)) {
			TileManager.Instance.GetTileAtPosition(neighborCoord).UpdateLowerDecorationStatus();
		}
	}
	/// <summary>
	/// Lower decorations stay only while SouthEast or SouthWest is empty; once both cells are
	/// filled, they are removed.
	/// </summary>
	private void UpdateLowerDecorationStatus() {
		bool hasEmptyNeighborBelow = false;
		HexCoordinate neighborCoord = _coordinate + HexCoordinate.SouthEast;	
		if (TileManager.Instance.IsPositionEmpty(neighborCoord)) {
			hasEmptyNeighborBelow = true;
		}
		neighborCoord = _coordinate + HexCoordinate.SouthWest;
		if (TileManager.Instance.IsPositionEmpty(neighborCoord)) {
			hasEmptyNeighborBelow = true;
		}
		if (!hasEmptyNeighborBelow) {
			RemoveLowerDecorations();
		}
	}
	private void Update() {
		if (updateCounter <= 5) {
			updateCounter++;
		}
		if (updateCounter == 5) {
			UpdateLowerDecorationStatus();
			UpdateTopNeighborDecorations();
		}
		// This is reset every frame and stays infinite unless the tile is decaying.
		_timeTillCrumble = float.PositiveInfinity;
		if (MonolithManager.Instance.IsCrumbling && _stability < 1) {
			// Lower stability gives faster decay: stability 0.4 and a rate of 0.1 give a decay of
			// 0.06, so a health of 1.2 lasts 20 seconds.
			float decay = (1 - _stability) * MonolithManager.Instance.TileDecayRate;
			_timeTillCrumble = _health / decay;
			_health -= Time.deltaTime * decay;
			if (_health <= 0) {
				Crumble();
			}
		}
	}
	private void Crumble() {
		if (_building != null) {
			// If the building can't be destroyed, the tile stays with health at or below zero, and
			// Update tries again next frame.
			if (!BuildingManager.Instance.TryDestroyBuilding(_building)) {
				return;
			}
			// The building sprite is parented to the tile sprite and hidden, so it moves with that
			// sprite after this GameObject is destroyed.
			_building.BuildingSprite.transform.parent = _tileSprite.transform;
			_building.BuildingSprite.enabled = false;
		}
		MonolithManager.Instance.AddTileFallen();

		_tileSprite.StealTopSprite();
		// The sprite is detached before Destroy so it outlives the tile while the crumbler drops
		// it.
		_tileSprite.transform.parent = null;
		_tileCrumbler.Drop(transform.position);
		_tileSprite.enabled = false;
		Destroy(gameObject);
	}
	public bool HasService(Service service) {
		return ServiceManager.Instance.HasService(_coordinate, service);
	}
	public void AttachBuilding(Building building) {
		_building = building;
		// Upper decorations are cleared before the listeners run; ReplaceTileWhenBuiltOn is one
		// such listener.
		RemoveUpperDecorations();
		for (int i = 0; i < _attachmentListeners.Length; i++) {
			_attachmentListeners[i].OnBuildingAttached(building);
		}
	}
	public void DetachBuilding() {
		_building = null;
	}

	public void RegisterDecoration(TileDecoration decoration) {
		_decorations.Add(decoration);
		UpdateDecorationMetaData();
	}
	/// <summary>
	/// The saved names are rebuilt from scratch after each add or remove, so their order matches
	/// _decorations.
	/// </summary>
	private void UpdateDecorationMetaData() {
		_decorationNames = new string[_decorations.Count];
		for (int i = 0; i < _decorationNames.Length; i++) {
			_decorationNames[i] = _decorations[i].gameObject.GetSanitisedName();
		}
	}
	public void DeregisterDecoration(TileDecoration decoration) {
		_decorations.Remove(decoration);
		UpdateDecorationMetaData();
	}

	public void RemoveAllDecorations() {
		TileDecoration[] copyArray = _decorations.ToArray();
		for (int i = 0; i < copyArray.Length; i++) {
			Destroy(_decorations[i].gameObject);
		}
	}
	/// <summary>
	/// Upper decorations are the ones flagged DestroyOnBuilding; RemoveLowerDecorations destroys
	/// the rest.
	/// </summary>
	public void RemoveUpperDecorations() {
		TileDecoration[] copyArray = _decorations.ToArray();
		for (int i = 0; i < copyArray.Length; i++) {
			if (_decorations[i].DestroyOnBuilding) {
				Destroy(_decorations[i].gameObject);
			}
		}
	}
	public void RemoveLowerDecorations() {
		TileDecoration[] copyArray = _decorations.ToArray();
		for (int i = 0; i < copyArray.Length; i++) {
			if (!_decorations[i].DestroyOnBuilding) {
				Destroy(_decorations[i].gameObject);
			}
		}
	}

	#region Region Functions 
	public bool IsInRegion(Region region) {
		return _regions.Contains(region);
	}
	public void OnAddedToRegion(Region region) {
		_regions.Add(region);
	}
	public void ClearRegions() {
		_regions.Clear();
	}
	/// <summary>
	/// Returns true if this tile shares any region with the capital's tile; a tile with no regions
	/// never matches.
	/// </summary>
	public bool IsConnectedToCapital() {
		for (int i = 0; i < Player.Instance.Capital.Tile.NumConnectedRegions; i++) {
			if (IsInRegion(Player.Instance.Capital.Tile._regions[i])) {
				return true;
			}
		}
		return false;
	}
	#endregion Region Functions

	private void OnDestroy() {
		// The managers are called only while Game.Exists is true.
		if (Game.Exists) {
			WorldManager.Instance.DeregisterWorldListener(gameObject);
			TileManager.Instance.DeregisterTile(this);
			WorldManager.Instance.TriggerWorldEvent(WorldEvent.TileChange);
			WorldManager.Instance.TriggerWorldEvent(WorldEvent.ServiceChange);
		}
	}
	/// <summary>
	/// Stability is StabilityPerNeighbour times the neighbour count, plus the scaled StabilityBonus
	/// of this tile's building and of each neighbour's building; for example, 3 neighbours at 0.2
	/// with no buildings give 0.6.
	/// </summary>
	public void RecalculateStability() {
		Tile[] neighbours = TileManager.Instance.GetNeighbours(_coordinate);
		_stability = MonolithManager.Instance.StabilityPerNeighbour * neighbours.Length;
		if (_building != null) {
			_stability += _building.StabilityBonus * MonolithManager.Instance.BuildingStabilityModifier;
		}
		for (int i = 0; i < neighbours.Length; i++) {
			if (neighbours[i].HasBuilding) {
				_stability += neighbours[i].Building.StabilityBonus * MonolithManager.Instance.BuildingStabilityModifier;
			}
		}
	}
}
