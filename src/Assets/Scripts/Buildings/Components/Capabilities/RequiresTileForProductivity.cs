/*
 * Makes productivity depend on a tile type, either on the building's own tile or on at least one
 * neighbour, as chosen by the Mode. The same check drives the status icon, the capability text and
 * placement guides.
 */
using System;
using UnityEngine;

public class RequiresTileForProductivity : BuildingComponent, IProductivityModifier, IShowsStatusIcon, ICapability, IShowsPlacementGuide
{
    public enum Mode
    {
        SameTile,
        AnyNeighbour
    }

    [SerializeField]
    private TileType _tileType;

    [SerializeField]
    private Mode _mode;

    /// <summary>
    /// Each mode either passes the input through or returns 0, so this never scales productivity
    /// partially.
    /// </summary>
    public float ModifyProductivity(float inputProductivity)
    {
        switch (_mode)
        {
            case Mode.SameTile:
                return _building.Tile.TileType == _tileType ? inputProductivity : 0;
            case Mode.AnyNeighbour:
                return TileManager.Instance.GetNeighboursOfType(_building.Tile, _tileType).Count > 0 ? inputProductivity : 0;
            default:
                // Thrown for any Mode value outside the two defined cases.
                throw new Exception("¯\\_(ツ)_/¯");
        }
    }

    public bool ShouldShowStatusIcon()
    {
        // Probes with 1, so the icon shows whenever the tile condition fails and productivity
        // becomes 0.
        return ModifyProductivity(1) < 1;
    }

    public BuildingStatusIcon GetStatusIcon()
    {
        Sprite tileSprite = IconManager.Instance.GetTileIconSprite(_tileType);
        // The message depends on the mode. In SameTile mode a failure means the tile under the
        // building no longer has the required type.
        return new BuildingStatusIcon(tileSprite, _mode == Mode.SameTile ? $"{_tileType} has been exhausted" : $"No neighbouring {_tileType.ToString().ToLower()} tiles");
    }

    public ObjectCapability GetCapability()
    {
        return new ObjectCapability(_mode == Mode.SameTile ? "Must be built on" : "Must be built next to", IconManager.Instance.GetTileIconSprite(_tileType), _tileType.ToString());
    }

    public bool ShouldShowPlacementGuide(Tile tile)
    {
        switch (_mode)
        {
            case Mode.SameTile:
                // In SameTile mode the guide is shown when the candidate tile itself is the wrong
                // type. In AnyNeighbour mode it is shown when no neighbour matches.
                return tile.TileType != _tileType;
            case Mode.AnyNeighbour:
                return TileManager.Instance.GetNeighboursOfType(tile, _tileType).Count == 0;
            default:
                throw new Exception("¯\\_(ツ)_/¯");
        }
    }

    public PlacementGuide GetPlacementGuide(Tile tile)
    {
        return new PlacementGuide(IconManager.Instance.GetTileIconSprite(_tileType));
    }
}
