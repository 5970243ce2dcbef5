/*
 * Scales a building's productivity by how many neighbouring tiles match a chosen tile type. The
 * count is taken at Start and again on every tile change, and ModifyProductivity turns that cached
 * count into a multiplier. The same multiplier drives the status icon, the info-panel stat and the
 * placement guide, so the UI always reflects the count cached by the last recalculation.
 */
using UnityEngine;

public class NeighbouringTileProductivityBonus : BuildingComponent, IProductivityModifier, IShowsStatusIcon, IShowsInfoPanelStat, ITileChangeListener, ICapability, IShowsPlacementGuide
{
    [SerializeField]
    private TileType _tileType;

    [SerializeField]
    [Tooltip("The productivity multiplier for the corresponding number of neighbouring tiles (array index == number of tiles).")]
    private float[] _productivityMultipliers = new float[] { 0, 1, 1.5f, 2, 3.5f, 5.5f, 8 };

    /// <summary>
    /// Cached count that is only updated by CalculateNeighbouringTiles, so it is stale between tile
    /// changes.
    /// </summary>
    private int _numNeighbouringTiles;

    private void Start()
    {
        CalculateNeighbouringTiles();
    }

    public void OnTileChange()
    {
        CalculateNeighbouringTiles();
    }

    private void CalculateNeighbouringTiles()
    {
        // Resets before counting so that a recount after a tile change does not add to the
        // previous total.
        _numNeighbouringTiles = 0;
        Tile[] neighbours = TileManager.Instance.GetNeighbours(_building.Tile);
        for (int i = 0; i < neighbours.Length; i++)
        {
            if (neighbours[i].TileType != _tileType)
            {
                continue;
            }

            _numNeighbouringTiles++;
        }
    }

    public float ModifyProductivity(float inputProductivity)
    {
        // Counts beyond the end of the array use the last multiplier. With the default seven
        // entries, eight neighbours would use 8, just as six do.
        if (_numNeighbouringTiles >= _productivityMultipliers.Length)
        {
            return _productivityMultipliers[_productivityMultipliers.Length - 1] * inputProductivity;
        }

        return _productivityMultipliers[_numNeighbouringTiles] * inputProductivity;
    }

    public bool ShouldShowStatusIcon()
    {
        // Probes with an input of 1 to read the raw multiplier. The icon appears only when that
        // multiplier is zero or below, which is the no-neighbour case with the defaults.
        return ModifyProductivity(1) <= 0;
    }

    public BuildingStatusIcon GetStatusIcon()
    {
        Sprite tileSprite = IconManager.Instance.GetTileIconSprite(_tileType);
        return new BuildingStatusIcon(tileSprite, $"No neighbouring {_tileType} tiles");
    }

    public bool ShouldShowInfoPanelStat()
    {
        return true;
    }

    public InfoPanelStat GetInfoPanelStat()
    {
        // Shows only the gain above the baseline, clamped at zero. A multiplier of 1.5 becomes
        // 0.5, formatted as a whole percentage, about 50%.
        float productionMultiplier = Mathf.Max(0, ModifyProductivity(1) - 1);
        return new InfoPanelStat($"Nearby {_tileType} Bonus", productionMultiplier.ToString("P0"), productionMultiplier);
    }

    public ObjectCapability GetCapability()
    {
        return new ObjectCapability("Must be built next to", IconManager.Instance.GetTileIconSprite(_tileType), _tileType.ToString());
    }

    public bool ShouldShowPlacementGuide(Tile tile)
    {
        return true;
    }

    public PlacementGuide GetPlacementGuide(Tile tile)
    {
        // Counts neighbours of the hovered candidate tile rather than the building's own tile,
        // because placement happens before the building exists.
        int numNeighbours = TileManager.Instance.GetNeighboursOfType(tile, _tileType).Count;
        // With no matching neighbours the guide shows only the tile icon. Otherwise it also shows
        // the count.
        return numNeighbours == 0
            ? new PlacementGuide(IconManager.Instance.GetTileIconSprite(_tileType))
            : new PlacementGuide(numNeighbours.ToString(), IconManager.Instance.GetTileIconSprite(_tileType));
    }
}
