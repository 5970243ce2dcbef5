/*
 * Abstract base for buildings. On Awake it caches its sibling modifier, overlay and status-icon
 * components, snaps itself to the hex grid, registers with the building and world managers, and
 * raises a building change event; on destroy it deregisters again. A tile links itself through
 * AttachToTile and drops the link through OnTileReplaced, which also raises building and commodity
 * network change events. The same object shows service overlays when selected, reports an
 * efficiency stat from its history when it has efficiency modifiers, and asks for a placement
 * guide when the player cannot afford it.
 */
using System;
using UnityEngine;

[SelectionBase]
[RequireComponent(typeof(Description), typeof(SelectableObject), typeof(BuildingHistory))]
public abstract class Building : MonoBehaviour, ISelectable, IShowsInfoPanelStat, IShowsPlacementGuide {
   [SerializeField]
   private BuildingCategory _category = default(BuildingCategory);

   [SerializeField]
   private BuildingSubcategory _subcategory = default(BuildingSubcategory);

   /// <summary>
   /// Bit mask of the tile types this building may be placed on, tested by CanBeBuiltOnTile.
   /// </summary>
   [EnumMask]
   [SerializeField]
   protected TileType _canBuildOn = EnumMask.Create<TileType>(new TileType[] { TileType.Plains, TileType.Pasture, TileType.DustFields });

   [NotNegative]
   [SerializeField]
   protected int _matterCost = 10;

   [NotNegative]
   [SerializeField]
   protected float _stabilityBonus = 0.4f;

   protected Tile _tile = null;
   protected IShowsStatusIcon[] _statusIconShowers;
   protected IShowsServiceOverlay[] _serviceOverlayShowers;
   protected bool _isTraversable;
   protected BuildingSprite _buildingSprite;
   protected IProductivityModifier[] _productivityModifiers;
   protected IConsumptionModifier[] _consumptionModifiers;
   protected BuildingHistory _history;

   public Tile Tile {
      get { return _tile; }
   }

   public BuildingSprite BuildingSprite {
      get { return _buildingSprite; }
   }

   public int MatterCost {
      // The discount is floored before it is subtracted, so the cost rounds up: a cost of 10 with
      // a 0.25 discount subtracts floor(2.5) = 2, giving 8.
      get { return _matterCost - Mathf.FloorToInt(_matterCost * Player.Instance.GetGlobalBonus(GlobalBonus.BuildingDiscount)); }
   }

   public IShowsStatusIcon[] StatusIconShowers {
      get { return _statusIconShowers; }
   }

   public BuildingCategory Category {
      get { return _category; }
   }

   public BuildingSubcategory Subcategory {
      get { return _subcategory; }
   }

   public bool IsTraversable {
      get { return _isTraversable; }
   }

   public float StabilityBonus {
      get { return _stabilityBonus; }
   }

   public IProductivityModifier[] ProductivityModifiers {
      get { return _productivityModifiers; }
   }

   public IConsumptionModifier[] ConsumptionModifiers {
      get { return _consumptionModifiers; }
   }
   public bool HasEfficiency {
      get {
         // The arrays are filled in Awake, so this is only meaningful after Awake has run.
         return _productivityModifiers.Length > 0 || _consumptionModifiers.Length > 0;
      }
   }

   public BuildingHistory History {
      get { return _history; }
   }

   public virtual void Awake() {
      _serviceOverlayShowers = GetComponents<IShowsServiceOverlay>();
      _statusIconShowers = GetComponents<IShowsStatusIcon>();
      _buildingSprite = GetComponentInChildren<BuildingSprite>();
      _productivityModifiers = GetComponents<IProductivityModifier>();
      _consumptionModifiers = GetComponents<IConsumptionModifier>();
      _history = GetComponent<BuildingHistory>();

      // Aligns the position to the hex grid before the building is registered anywhere.
      transform.position = HexCoordinate.SnapToHex(transform.position);
      BuildingManager.Instance.RegisterBuilding(this);
      WorldManager.Instance.RegisterWorldListener(gameObject);
      // Traversability depends only on whether a Traversable component is present.
      _isTraversable = GetComponent<Traversable>() != null;
      // Raised last, after the components are cached and the building is registered.
      WorldManager.Instance.TriggerWorldEvent(WorldEvent.BuildingChange);
   }

   public void AttachToTile(Tile tile) {
      _tile = tile;
   }

   public void OnTileReplaced() {
      // The link is cleared before the events fire, so listeners see the building without a tile.
      _tile = null;
      WorldManager.Instance.TriggerWorldEvent(WorldEvent.BuildingChange);
      WorldManager.Instance.TriggerWorldEvent(WorldEvent.CommodityNetworkChange);
   }

   public virtual void OnDestroy() {
      // Deregistration runs only while Game.Exists is true.
      if (!Game.Exists) {
         return;
      }
      WorldManager.Instance.DeregisterWorldListener(gameObject);
      BuildingManager.Instance.DeregisterBuilding(this);
   }

   public bool CanBeBuiltOnTile(Tile tile) {
      if (tile == null) {
         return false;
      }
      // A tile that already holds a building is rejected whatever its type.
      if (tile.HasBuilding) {
         return false;
      }
      return _canBuildOn.Contains(tile.TileType);
   }

   #region ISelectable implementation

   public void OnSelected() {
      for (int i = 0; i < _serviceOverlayShowers.Length; i++) {
         // Shows one overlay per IShowsServiceOverlay component, and OnDeselected hides all of
         // them in a single call.
         VisualizationManager.Instance.ShowServiceOverlay(_serviceOverlayShowers[i].GetOverlayService());
      }
   }

   public void OnDeselected() {
      VisualizationManager.Instance.HideServiceOverlays();
   }

   #endregion

   #region IShowsInfoPanelStat implementation

   public bool ShouldShowInfoPanelStat() {
      return HasEfficiency;
   }

   public InfoPanelStat GetInfoPanelStat() {
      // Formatted with "P0", as a whole percentage: 0.756 shows as about 76%.
      return new InfoPanelStat("Efficiency", _history.GetAverageEfficiency().ToString("P0"), _history.GetAverageEfficiency());
   }

   #endregion

   #region IShowsPlacementGuide implementation

   public bool ShouldShowPlacementGuide(Tile tile) {
      // The tile is not used, and the guide appears only when the discounted cost exceeds the
      // player's matter.
      return MatterCost > Player.Instance.Matter;
   }

   public PlacementGuide GetPlacementGuide(Tile tile) {
      return new PlacementGuide(IconManager.Instance.MatterIconSprite);
   }

   #endregion
}
