/*
 * A toolbar button for one building type. Setup reads the building prefab once and caches its
 * placement-guide, service-overlay and construction-radius providers. It also creates a hidden
 * placement preview. While the tool is selected, Update asks each guide provider about the tile
 * under the mouse, fills the shared placement guide displays and moves the radius overlay.
 * OnSelected and OnDeselected turn the preview, service overlays and decorations on and off as a
 * pair. A left click outside the UI reaches UseTool through UITool.Update, and UseTool asks
 * BuildingManager to construct the building on that tile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuildTool : UITool, IPointerEnterHandler, IPointerExitHandler
{
    public Building Building { get { return _building; } }

    [SerializeField] private GameObject _buildingPreviewPrefab;
    [SerializeField] private Image _iconImage;

    protected Building _building;
    protected BuildingPreview _preview;
    protected SelectableObject _selectableObject;
    protected GameObject _buildingPrefab;
    protected IShowsPlacementGuide[] _placementGuides;
    protected IShowsServiceOverlay[] _serviceOverlays;
    protected IShowsConstructionRadiusOverlay _constructionRadiusOverlay;

    /// <summary>
    /// Must run before the tool is selected or updated, since those steps use the cached provider
    /// arrays and the preview. Components are read from the prefab itself.
    /// </summary>
    public void Setup(GameObject buildingPrefab)
    {
        _buildingPrefab = buildingPrefab;
        _building = _buildingPrefab.GetComponent<Building>();
        _placementGuides = _building.GetComponents<IShowsPlacementGuide>();
        _serviceOverlays = _building.GetComponents<IShowsServiceOverlay>();
        _constructionRadiusOverlay = _building.GetComponent<IShowsConstructionRadiusOverlay>();
        gameObject.name = _building.name + " (Build Tool)";

        _preview = Instantiate(_buildingPreviewPrefab).GetComponent<BuildingPreview>();
        _preview.name = "Building Preview (" + _building.name + ")";
        _preview.Setup(_buildingPrefab);
        _preview.gameObject.SetActive(false);

        var icon = _building.GetComponent<SelectableObject>().Icon;
        // The road button keeps the sprite it already has. Every other building shows its prefab
        // icon.
        if (_building.GetType() != typeof(Road))
        {
            _iconImage.sprite = icon;
        }

        RefreshCostTexts();
        // Copies the building's description onto this button's own Description component.
        gameObject.GetOrAddComponent<Description>().SetText(_building.GetComponent<Description>().Text);

        // SelectableObject
        _selectableObject = gameObject.GetOrAddComponent<SelectableObject>();
        _selectableObject.SetIcon(icon);
    }

    public void RefreshCostTexts()
    {
        // Rebuilt every frame from Update, so a changed MatterCost appears without extra calls.
        // For example, a cost of 20 gives "Build <name> (20 <matter symbol>)".
        _tooltip.Text = "Build " + _building.name + " (" + _building.MatterCost + " " + Symbols.Matter + ")";
        if (_building.GetType() != typeof(Road))
        {
            // Writes the cost into the first Text found under this button.
            GetComponentInChildren<Text>().text = _building.MatterCost.ToString();
        }
    }

    public bool IsBuildingUnlocked()
    {
        return BuildingManager.Instance.IsBuildingPrefabUnlocked(_buildingPrefab);
    }

    public bool IsBuildingNew()
    {
        return BuildingManager.Instance.IsBuildingPrefabNew(_buildingPrefab);
    }

    public override void OnSelected()
    {
        base.OnSelected();
        _preview.gameObject.SetActive(true);
        // Snaps the preview to the tile under the mouse as it appears.
        _preview.transform.position = TileManager.Instance.MouseCoordinate.GetCartesian();
        for (int i = 0; i < _serviceOverlays.Length; i++)
        {
            VisualizationManager.Instance.ShowServiceOverlay(_serviceOverlays[i].GetOverlayService());
        }
        // Decorations stay hidden while placing and come back in OnDeselected.
        TileManager.Instance.HideDecorations();
    }

    public override void OnDeselected()
    {
        base.OnDeselected();
        _preview.gameObject.SetActive(false);
        VisualizationManager.Instance.HideServiceOverlays();
        VisualizationManager.Instance.ClearConstructionRadiusOverlay();
        // A count of zero hides every placement guide display left over from the last frame.
        UIManager.Instance.PlacementGuideDisplays.SetElementCount(0);
        TileManager.Instance.ShowDecorations();
    }

    public override void Update()
    {
        base.Update();

        if (_isSelected)
        {
            // Placement guides
            var placementGuides = new List<PlacementGuide>();
            var numPlacementGuidesToShow = 0;
            for (int i = 0; i < _placementGuides.Length; i++)
            {
                // Guides are gathered only when the mouse is over a tile and not over UI.
                // Otherwise the count stays zero and all displays are hidden below.
                if (!UIManager.Instance.IsMouseOverUI && 
                    TileManager.Instance.IsMouseOverTile && 
                    _placementGuides[i].ShouldShowPlacementGuide(TileManager.Instance.MouseTile))
                {
                    var guide = _placementGuides[i].GetPlacementGuide(TileManager.Instance.MouseTile);
                    placementGuides.Add(guide);
                    numPlacementGuidesToShow++;
                }
            }
            // Each gathered guide gets its own display, indexed in gather order. For example, two
            // providers that accept the tile fill displays 0 and 1.
            if (numPlacementGuidesToShow > 0)
            {
                UIManager.Instance.PlacementGuideDisplays.SetElementCount(numPlacementGuidesToShow);
                for (int i = 0; i < placementGuides.Count; i++)
                {
                    UIManager.Instance.PlacementGuideDisplays[i].Show(TileManager.Instance.MouseCoordinate, placementGuides[i], i);
                }
            }
            else
            {
                UIManager.Instance.PlacementGuideDisplays.SetElementCount(0);
            }

            // Building placement construction radius overlay
            if (_constructionRadiusOverlay != null)
            {
                // Repeated each frame so the radius follows the mouse. It is cleared only in
                // OnDeselected.
                VisualizationManager.Instance.SetConstructionRadiusOverlay(TileManager.Instance.MouseCoordinate, _constructionRadiusOverlay.GetConstructionOverlayRadius());
            }
        }

        // Runs whether or not the tool is selected, which keeps the tooltip and cost label
        // current.
        RefreshCostTexts();
    }

    public override void UseTool(Tile tile)
    {
        if (tile != null)
        {
            // Cost and placement rules are left to BuildingManager, and its result is not used
            // here.
            BuildingManager.Instance.TryConstructBuilding(_buildingPrefab, tile);
        }
    }
    
    public GameObject GetBuildingPrefab()
    {
        return _buildingPrefab;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering the button previews its building in the info panel.
        UIManager.Instance.InfoPanel.Show(_selectableObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the button hides the hover preview unless an object is selected. If a tool is
        // selected, the panel is hidden and refilled with that tool's building, but only when its
        // exact type is BuildTool and not a subclass.
        if (!UIManager.Instance.IsAnyObjectSelected)
        {
            UIManager.Instance.InfoPanel.Hide();
        }

        if (UIManager.Instance.IsAnyToolSelected)
        {
            UIManager.Instance.InfoPanel.Hide(); // Always do this, even if we show another
            if (UIManager.Instance.SelectedTool.GetType() == typeof(BuildTool))
            {
                UIManager.Instance.InfoPanel.Show(UIManager.Instance.SelectedTool.SelectableObject);
            }
        }
    }
}
