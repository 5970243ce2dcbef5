/*
 * Gradually turns nearby watered tiles into forest. While productivity is at least 1, it works on
 * one claimed tile at a time. A claimed tile is dropped if it gains a building, loses water or
 * stops matching the growable types, and a new tile is then chosen from those not claimed by other
 * growers. Progress is a timer: when it passes the sapling fraction the tile is replaced with
 * Saplings, and when it reaches the total the tile becomes Forest. With the defaults, saplings
 * appear at 75 s and forest at 300 s.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeGrower : BuildingComponent, IMultiCapability, IShowsConstructionRadiusOverlay, IShowsServiceOverlay
{
    [SerializeField]
    [NotNegative]
    private int _growthRadius = 2;

    [SerializeField]
    [NotNegative]
    private float _totalGrowthTime = 300;

    [SerializeField]
    [Clamp(1f)]
    private float _saplingStartPercentage = 0.25f;

    [SerializeField]
    [EnumMask]
    private TileType _growableTileTypes = EnumMask.Create<TileType>(default(TileType));

    private float _currentGrowthTime;
    private Tile _currentGrowingTile;

    private void Update()
    {
        float productivity = 1;
        for (int i = 0; i < _building.ProductivityModifiers.Length; i++)
        {
            productivity = _building.ProductivityModifiers[i].ModifyProductivity(productivity);
        }

        // Below full productivity nothing runs, so the timer pauses and the claimed tile is kept.
        if (productivity >= 1)
        {
            if (_currentGrowingTile != null)
            {
                // Re-validates the claimed tile each frame using the same three conditions used
                // when choosing a tile.
                if (_currentGrowingTile.HasBuilding || !_currentGrowingTile.HasService(Service.Water) || !EnumMask.Contains(_growableTileTypes, _currentGrowingTile.TileType))
                {
                    _currentGrowingTile = null;
                }
            }
            if (_currentGrowingTile == null)
            {
                _currentGrowingTile = TryGetElligibleGrowthTile();
                // A tile that is already Saplings resumes at the sapling threshold, for example
                // 300 × 0.25 = 75 s. Other tiles, or no tile at all, start from 0.
                if (_currentGrowingTile != null && _currentGrowingTile.TileType == TileType.Saplings)
                {
                    _currentGrowthTime = _totalGrowthTime * _saplingStartPercentage;
                }
                else
                {
                    _currentGrowthTime = 0;
                }
            }
            if (_currentGrowingTile != null)
            {
                _currentGrowthTime += Time.deltaTime;
                if (_currentGrowthTime >= _totalGrowthTime)
                {
                    // The finished tile is released and the timer cleared, so the next frame
                    // claims a new tile.
                    TileManager.Instance.ReplaceTile(_currentGrowingTile, TileType.Forest);
                    _currentGrowingTile = null;
                    _currentGrowthTime = 0;
                }
                else if (_currentGrowingTile.TileType != TileType.Saplings && _currentGrowthTime >= _totalGrowthTime * _saplingStartPercentage)
                {
                    // The reference is reassigned because ReplaceTile returns the new tile object,
                    // and later checks and claims must point at it.
                    _currentGrowingTile = TileManager.Instance.ReplaceTile(_currentGrowingTile, TileType.Saplings);
                }
            }
        }
    }

    private Tile TryGetElligibleGrowthTile()
    {
        List<Tile> elligibleTiles = TileManager.Instance.GetTilesInRadius(_building.Tile, _growthRadius);
        for (int i = 0; i < elligibleTiles.Count; i++)
        {
            if (!EnumMask.Contains(_growableTileTypes, elligibleTiles[i].TileType) || elligibleTiles[i].HasBuilding || !elligibleTiles[i].HasService(Service.Water))
            {
                // Steps the index back after removing an item so the element that shifted into
                // this slot is still checked.
                elligibleTiles.RemoveAt(i);
                i--;
            }
        }

        // now remove all tiles that are already being progressed by other growers
        if (elligibleTiles.Count > 0)
        {
            // Tiles claimed by other growers are removed so that two growers never advance the
            // same tile.
            TreeGrower[] growers = BuildingManager.Instance.GetBuildingComponents<TreeGrower>();

            for (int i = 0; i < growers.Length; i++)
            {
                if (growers[i] == this || growers[i]._currentGrowingTile == null)
                    continue; // skip ourselves/non-growing buildings

                elligibleTiles.Remove(growers[i]._currentGrowingTile);
            }

            if (elligibleTiles.Count > 0)
            {
                // Only tiles that pass every filter reach Choose. If none remain, the method
                // returns null and the caller tries again on the next frame.
                return elligibleTiles.Choose();
            }
        }

        return null;
    }

    public ObjectCapability[] GetCapabilities()
    {
        return new[]
            {
                new ObjectCapability("Grows forests on nearby tiles"), 
                new ObjectCapability("Tiles require", IconManager.Instance.GetServiceSprite(Service.Water), Service.Water.ToString())
            };
    }

    public int GetConstructionOverlayRadius()
    {
        return _growthRadius;
    }

    public Service GetOverlayService()
    {
        return Service.Water;
    }
}
