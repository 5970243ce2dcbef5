/*
 * Links a building's production to the depletion of resource tiles of one type. It collects
 * DepletableTile components from its own tile or its neighbours, and rebuilds that list on Start
 * and on every tile change. When a list that had tiles becomes empty, it notifies the player. Each
 * completed production depletes bundles according to the chosen rule, and the info panel shows how
 * many bundles remain.
 */
using System.Collections.Generic;
using UnityEngine;

public class DepletesNearbyTile : BuildingComponent, IProductionListener, ITileChangeListener, IShowsInfoPanelStat 
{
	public enum DepletionRule { MyTile, OneNearbyTile, AllNearbyTiles }

	[SerializeField] TileType _tileType;
	[SerializeField] DepletionRule _depletionRule;

	/// <summary>
	/// Remembers whether the last recalculation found tiles, so the depleted notification fires
	/// once per change from some tiles to none.
	/// </summary>
	bool _hadTilesOnLastChange = false;

	List<DepletableTile> _depletableTiles = new List<DepletableTile>();

	public void Start()
	{
		CalculateNearbyTiles();
	}

	void CalculateNearbyTiles()
	{
		_depletableTiles.Clear();
		// MyTile checks only the building's own tile; both nearby rules use the neighbours of the
		// configured type.
		if (_depletionRule == DepletionRule.MyTile)
		{
			if (_building.Tile.TileType == _tileType)
			{
				var depletableComponent = _building.Tile.GetComponent<DepletableTile>();
				if(depletableComponent != null)
				{
					_depletableTiles.Add(depletableComponent);
				}
			}
		}
		else
		{
			var neighbours = TileManager.Instance.GetNeighboursOfType(_building.Tile, _tileType);
			for (int i = 0; i < neighbours.Count; i++)
			{
				var neighbourDepletableComponent = neighbours[i].GetComponent<DepletableTile>();
				if (neighbourDepletableComponent != null)
				{
					_depletableTiles.Add(neighbourDepletableComponent);
				}
			}
		}

		// For example, a list that goes from two tiles to zero shows one notification and clears
		// the flag, so later empty recalculations stay silent.
		if (_hadTilesOnLastChange && _depletableTiles.Count <= 0)
		{
			if (_depletionRule == DepletionRule.MyTile)
			{
				UIManager.Instance.ShowNotification(_tileType + " Tile Depleted", NotificationPriority.Normal, transform.position);
			}
			else
			{
				UIManager.Instance.ShowNotification(_tileType + " Tiles Depleted", NotificationPriority.Normal, transform.position);
			}
			_hadTilesOnLastChange = false;
		}
		if (_depletableTiles.Count > 0)
		{
			_hadTilesOnLastChange = true;
		}
	}

	public bool ShouldShowInfoPanelStat()
	{
		return true;
	}

	public InfoPanelStat GetInfoPanelStat()
	{
		if(_depletableTiles.Count == 0)
		{
			return new InfoPanelStat(_tileType.GetResourceName() + " Remaining", "0", Color.red);
		}

		switch (_depletionRule)
		{
			case DepletionRule.MyTile:
				return new InfoPanelStat(_tileType.GetResourceName() + " Remaining", _depletableTiles[0].BundlesRemaining.ToString(), _depletableTiles[0].ProportionRemaining);

			case DepletionRule.OneNearbyTile:
			case DepletionRule.AllNearbyTiles:
				int totalBundles = 0;
				for (int i = 0; i < _depletableTiles.Count; i++)
				{
					totalBundles += _depletableTiles[i].BundlesRemaining;
				}
				// The proportion divides by the first tile's MaxBundles times the tile count:
				// three tiles with a maximum of 10 and 12 bundles left give 0.4.
				return new InfoPanelStat(_tileType.GetResourceName() + " Remaining", totalBundles.ToString(), (float)totalBundles / (float)(_depletableTiles[0].MaxBundles * _depletableTiles.Count));
		}

		throw new UnityException("This is supposed to be impossible.");
	}

	public void OnProductionCompleted(Commodity commodity)
	{
		switch (_depletionRule)
		{
			case DepletionRule.MyTile:
				// Depletes only when exactly one tile was found on the building's own tile.
				if (_depletableTiles.Count == 1)
				{
					_depletableTiles[0].DepleteTile(1);
				}
				break;

			case DepletionRule.OneNearbyTile:
				int currentMinimum = int.MaxValue;
				DepletableTile minimumTile = null;
				for (int i = 0; i < _depletableTiles.Count; i++)
				{
					// Picks the tile with the fewest bundles left; ties with the current pick are
					// settled by a coin toss.
					if (_depletableTiles[i].BundlesRemaining < currentMinimum || (_depletableTiles[i].BundlesRemaining == currentMinimum && RandomUtils.CoinToss()))
					{
						currentMinimum = _depletableTiles[i].BundlesRemaining;
						minimumTile = _depletableTiles[i];
					}
				}
				if (minimumTile != null)
				{
					minimumTile.DepleteTile(1);
				}
				break;
			case DepletionRule.AllNearbyTiles:
				for (int i = 0; i < _depletableTiles.Count; i++)
				{
					// Every matched tile loses one bundle for each completed unit.
					_depletableTiles[i].DepleteTile(1);
				}
				break;
		}
	}

	public void OnProductionStarted(Commodity commodity)
	{

	}

	public void OnTileChange()
	{
		CalculateNearbyTiles();
	}
}
