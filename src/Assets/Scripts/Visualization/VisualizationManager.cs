/*
 * Draws map-wide colourings. A selected visualization recolours every tile and building each
 * frame, while service overlays tint the tiles they cover and draw regions through an
 * OverlayRenderer taken from the game camera in Start. Showing a service overlay hides any
 * visualization, because both set the same sprite colours. Service, tile and building change
 * notifications rebuild the overlays that are showing so their coverage follows the map. The
 * colour helpers blend between good and bad, or cold and hot, HCL colours.
 */
using UnityEngine;
using System.Collections.Generic;

public class VisualizationManager : SingletonBehaviour<VisualizationManager>, IServiceChangeListener, ITileChangeListener, IBuildingChangeListener {
	[SerializeField]
	Material _constructionRadiusMaterial;
	[SerializeField]
	[EnumIndexed(typeof(Service))]
	Overlay[] _serviceOverlays;

	[SerializeField]
	Color _desaturatedColour = Color.gray;
	[SerializeField]
	HCLColour _goodColour = new HCLColour(Color.green);
	[SerializeField]
	HCLColour _badColour = new HCLColour(Color.red);
	[SerializeField]
	HCLColour _hotColour = new HCLColour(Color.magenta);
	[SerializeField]
	HCLColour _coldColour = new HCLColour(Color.blue);

	OverlayRenderer _overlayRenderer;

	/// <summary>
	/// Set by every ShowServiceOverlay call and cleared by HideServiceOverlays, which skips all of
	/// its work while the flag is false.
	/// </summary>
	bool _isAnyOverlayShowing;
	Visualization _currentVisualization;
	/// <summary>
	/// The order of this list, with commodity entries appended in Awake, is the order of the
	/// dropdown options.
	/// </summary>
	List<Visualization> _visualizations = new List<Visualization>() {
		new TileHealthVisualization("Tile Health"),
		new TileStabilityVisualization("Tile Stability"),
		new EfficiencyVisualization("Efficiency"),
		new PathDistanceVisualization("Travel Distance")
	};

	public List<Visualization> Visualizations { get { return _visualizations; } }
	public Visualization CurrentVisualization { get { return _currentVisualization; } }
	public bool IsAnyVisualizationShowing { get { return _currentVisualization != null; } }

	public Color GetGoodBadColour(float goodness) {
		return HCLColour.Lerp(_badColour, _goodColour, goodness).ToRGB();
	}

	/// <summary>
	/// 0 gives the cold colour and 1 the hot colour; the callers shown here pass Mathf.InverseLerp
	/// results, which lie between 0 and 1.
	/// </summary>
	public Color GetHeatColour(float heat) {
		return HCLColour.Lerp(_coldColour, _hotColour, heat).ToRGB();
	}

	public override void Awake() {
		base.Awake();
		// Adds one commodity visualization for each index from 0 up to the enum's count, casting
		// each index to Commodity.
		for (int i = 0; i < EnumUtils.GetCount<Commodity>(); i++) {
			_visualizations.Add(new CommodityVisualization((Commodity) i));
		}
	}

	void Start() {
		_overlayRenderer = GameCamera.Instance.GetComponentInChildren<OverlayRenderer>();
	}

	/// <summary>
	/// Recolours the whole map every frame while a visualization is showing, without tracking
	/// changes.
	/// </summary>
	void Update() {
		if (_currentVisualization != null) {
			RefreshVisualizations();
		}
	}

	/// <summary>
	/// Resets the camera filter, dropdown and display even when nothing is showing. Tile and
	/// building sprites are reset to white only when a visualization was active.
	/// </summary>
	public void HideVisualization() {
		GameCamera.Instance.SetDesaturationFilterEnabled(false);
		UIManager.Instance.VisualizationDropdown.SetDropdownValue(null);
	
		UIManager.Instance.SelectedVisualizationDisplay.Hide();

		if (_currentVisualization != null) {
			_currentVisualization.OnHide();
			_currentVisualization = null;

			foreach (Tile tile in TileManager.Instance.AllTiles) {
				tile.TileSprite.SetStencilDrawing(false);
				tile.TileSprite.SetBaseSpriteColour(Color.white);
				tile.TileSprite.SetTopSpriteColour(Color.white);
				if (tile.HasBuilding) {
					tile.Building.BuildingSprite.SetStencilDrawing(false);
					tile.Building.BuildingSprite.SetColour(Color.white);
				}
			}
		}
	}

	/// <summary>
	/// Sets no tile colours itself; the next Update's RefreshVisualizations applies them. OnShow
	/// runs after the field is set, and in the heat-based views it resets the heat maxima to 5.
	/// </summary>
	public void ShowVisualization(Visualization visualization) {
		GameCamera.Instance.SetDesaturationFilterEnabled(true);
		UIManager.Instance.VisualizationDropdown.SetDropdownValue(visualization);

		UIManager.Instance.SelectedVisualizationDisplay.Show(visualization);

		_currentVisualization = visualization;

		visualization.OnShow();
	}

	/// <summary>
	/// Clearing the layer first keeps only one construction radius region drawn at a time.
	/// </summary>
	public void SetConstructionRadiusOverlay(HexCoordinate coordinate, int radius) {
		List<HexCoordinate> coords = coordinate.GetCoordinatesInRadius(radius);
		_overlayRenderer.ClearLayer(OverlayLayer.ConstrucionRadius);
		_overlayRenderer.AddOverlay(new OverlayRegion(coords, _constructionRadiusMaterial), OverlayLayer.ConstrucionRadius);
	}

	public void ClearConstructionRadiusOverlay() {
		_overlayRenderer.ClearLayer(OverlayLayer.ConstrucionRadius);
	}

	/// <summary>
	/// Several service overlays can show at once, all on the Service layer. An overlay that is
	/// already showing is left as it is, so calling this twice adds no duplicate region.
	/// </summary>
	public void ShowServiceOverlay(Service service) {
		HideVisualization();

		_isAnyOverlayShowing = true;
		Overlay overlay = _serviceOverlays[(int) service];
		if (!overlay.IsShowing) {
			overlay.OnShow();
			List<HexCoordinate> coords = new List<HexCoordinate>();

			foreach (Tile tile in TileManager.Instance.AllTiles) {
				if (tile.HasService(service)) {
					coords.Add(tile.Coordinate);
					tile.TileSprite.SetTopSpriteColour(overlay.TintColour);

					if (tile.HasBuilding) {
						tile.Building.BuildingSprite.SetColour(overlay.TintColour);
					}
				}
			}

			_overlayRenderer.AddOverlay(new OverlayRegion(coords, overlay.Material), OverlayLayer.Service);
		}
	}
	
	public void HideServiceOverlays() {
		if (_isAnyOverlayShowing) {
			_isAnyOverlayShowing = false;
			for (int i = 0; i < _serviceOverlays.Length; i++) {
				_serviceOverlays[i].OnHide();
			}

			foreach (Tile tile in TileManager.Instance.AllTiles) {
				tile.TileSprite.SetTopSpriteColour(Color.white);
				if (tile.HasBuilding) {
					tile.Building.BuildingSprite.SetColour(Color.white);
				}
			}

			_overlayRenderer.ClearLayer(OverlayLayer.Service);
		}
	}

	public void OnServiceChange() {
		RefreshOverlays();
	}

	/// <summary>
	/// Calling OnStartRendering, then GetTileColour per tile, then OnFinishRendering is what lets a
	/// visualization measure a per-frame maximum. GetTileColour is called only for affected tiles;
	/// every other tile gets the desaturated colour.
	/// </summary>
	void RefreshVisualizations() {
		_currentVisualization.OnStartRendering();
		bool usingStencils = GameCamera.Instance.UsingStencils;
		foreach (Tile tile in TileManager.Instance.AllTiles) {
			bool isTileAffected = _currentVisualization.IsTileAffected(tile);
			Color tileColour = isTileAffected ? _currentVisualization.GetTileColour(tile) : _desaturatedColour;

			// Stencil drawing is toggled only when the camera uses stencils; colours are set
			// either way.
			if (usingStencils) {
				tile.TileSprite.SetStencilDrawing(isTileAffected);
			}
			tile.TileSprite.SetBaseSpriteColour(tileColour);
			tile.TileSprite.SetTopSpriteColour(tileColour);

			if (tile.HasBuilding) {
				if (usingStencils) {
					tile.Building.BuildingSprite.SetStencilDrawing(isTileAffected);
				}
				tile.Building.BuildingSprite.SetColour(tileColour);
			}
		}
		_currentVisualization.OnFinishRendering();
	}

	/// <summary>
	/// Records which overlays are showing before HideServiceOverlays clears them, then shows each
	/// one again so its coverage matches the current map. For example, with service 2 showing, the
	/// list is [2], all overlays are hidden, and overlay 2 is rebuilt; the rebuild also hides any
	/// active visualization.
	/// </summary>
	void RefreshOverlays() {
		List<Service> showingOverlays = new List<Service>();
		for (int i = 0; i < _serviceOverlays.Length; i++) {
			if (_serviceOverlays[i].IsShowing) {
				showingOverlays.Add((Service) i);
			}
		}

		HideServiceOverlays();
		for (int i = 0; i < showingOverlays.Count; i++) {
			ShowServiceOverlay(showingOverlays[i]);
		}
	}

	public void OnTileChange() {
		RefreshOverlays();
	}

	public void OnBuildingChange() {
		RefreshOverlays();
	}
}
