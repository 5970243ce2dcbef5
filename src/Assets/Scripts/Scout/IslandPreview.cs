/*
 * Shows an island as pooled tile previews that follow the hex under the mouse. Each frame it finds
 * the tiles in invalid positions and, if their count fits within ScoutManager.NumDiscardableTiles,
 * marks them discardable and shows a cost guide on each. SetIsland must fill the pool first.
 * TryPlaceIsland charges matter for each discarded tile and hands the island to ScoutManager.
 * CreateIsland turns only the validly placed previews into tiles and empties the pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IslandPreview : MonoBehaviour
{
	[SerializeField]
	private GameObject _tilePreviewPrefab;

	private ChildPool<TilePreview> _tilePreviews;
	private Island _island;
	private PlacementGuide _placementGuide;
	/// <summary>
	/// Reused every frame rather than allocated anew.
	/// </summary>
	private List<TilePreview> _invalidTilePreviews = new List<TilePreview>();

	private void Awake()
	{
		_tilePreviews = new ChildPool<TilePreview>(transform, _tilePreviewPrefab, 5);

		// The guide reads as the negated per-tile cost, for example "-10" for a cost of 10, with
		// the matter icon.
		_placementGuide = new PlacementGuide(
			"-" + SingletonBehaviour<ScoutManager>.Instance.DiscardCostPerTile,
			SingletonBehaviour<IconManager>.Instance.MatterIconSprite);
	}

	private void Update()
	{
		transform.position = SingletonBehaviour<TileManager>.Instance.MouseCoordinate.GetCartesian();

		_invalidTilePreviews.Clear();

		for (int i = 0; i < _tilePreviews.ElementCount; i++)
		{
			if (_tilePreviews[i].IsInValidPosition == false)
			{
				_invalidTilePreviews.Add(_tilePreviews[i]);
			}
		}

		// For example, 2 invalid tiles with 3 discardable is valid and shows two guides, while 4
		// invalid tiles shows none.
		bool isPlacementValid = _invalidTilePreviews.Count <= SingletonBehaviour<ScoutManager>.Instance.NumDiscardableTiles;

		if (isPlacementValid)
		{
			SingletonBehaviour<UIManager>.Instance.PlacementGuideDisplays.SetElementCount(_invalidTilePreviews.Count);
		}
		else
		{
			SingletonBehaviour<UIManager>.Instance.PlacementGuideDisplays.SetElementCount(0);
		}

		for (int i = 0; i < _invalidTilePreviews.Count; i++)
		{
			// Each invalid tile is told whether it would be discarded or is blocking placement.
			_invalidTilePreviews[i].SetDiscardableState(isPlacementValid);

			if (isPlacementValid)
			{
				Vector3 position = _invalidTilePreviews[i].transform.position;

				// Add a placement guide to tell the player that this will be discarded
				SingletonBehaviour<UIManager>.Instance.PlacementGuideDisplays[i].Show(HexCoordinate.FromCartesian(position), _placementGuide);
			}
		}
	}

	public void SetIsland(Island island)
	{
		_island = island;
		_tilePreviews.SetElementCount(island.NumTiles);

		HexCoordinate centre = island.GetCenter();

		for (int i = 0; i < island.NumTiles; i++)
		{
			HexCoordinate coord = island.GetCoordinate(i);
			// Offsets are taken from the island centre so the preview is centred on this object's
			// position.
			_tilePreviews[i].transform.localPosition = (coord - centre).GetCartesian();

			_tilePreviews[i].Setup(
				SingletonBehaviour<TileManager>.Instance.GetTilePrefab(island.GetTileType(i)),
				coord);
		}
	}

	public void RotateIsland(bool clockwise)
	{
		// Each tile's world position is converted to a hex, turned one step around the pivot hex,
		// and snapped back; resetting the rotation keeps tiles from being left rotated.
		HexCoordinate centre = transform.position.ToVector2().ToHexCoordinate();

		for (int i = 0; i < _tilePreviews.ElementCount; i++)
		{
			HexCoordinate coord = _tilePreviews[i].transform.position.ToVector2().ToHexCoordinate();
			coord = coord.RotatedAround(centre, clockwise ? 1 : -1);
			_tilePreviews[i].transform.position = coord.GetCartesian();
			_tilePreviews[i].transform.rotation = Quaternion.identity;
		}

		Sound.Play((int)SoundClip.Click);
	}

	public void TryPlaceIsland()
	{
		// Invalid tiles are counted up to the discard limit, and any invalid tile beyond it aborts
		// at no cost; with a limit of 2, a third invalid tile returns.
		int numInvalidTiles = 0;
		List<TilePreview> invalidPositions = new List<TilePreview>();

		for (int i = 0; i < _tilePreviews.ElementCount; i++)
		{
			if (SingletonBehaviour<ScoutManager>.Instance.NumDiscardableTiles > numInvalidTiles)
			{
				if (_tilePreviews[i].IsInValidPosition == false)
				{
					invalidPositions.Add(_tilePreviews[i]);
					numInvalidTiles++;
				}
			}
			else
			{
				if (_tilePreviews[i].IsInValidPosition == false)
				{
					return;
				}
			}
		}

		// The cost is count times per-tile cost, so 2 × 5 gives 10 and zero invalid tiles cost
		// nothing; if spending fails, nothing is placed.
		bool hasEnoughResources = SingletonBehaviour<Player>.Instance.TrySpendMatter(numInvalidTiles * SingletonBehaviour<ScoutManager>.Instance.DiscardCostPerTile);

		if (hasEnoughResources)
		{
			for (int i = 0; i < invalidPositions.Count; i++)
			{
				SingletonBehaviour<UIManager>.Instance.ShowFloatingText(
					"-" + SingletonBehaviour<ScoutManager>.Instance.DiscardCostPerTile + " " + Symbols.Matter,
					invalidPositions[i].transform.position);
			}

			SingletonBehaviour<ScoutManager>.Instance.PlaceIsland(_island, this);
			Sound.Play((int)SoundClip.Place);
		}
	}

	public void CreateIsland()
	{
		for (int i = 0; i < _tilePreviews.ElementCount; i++)
		{
			// Invalid previews, the paid-for discards, get no tile.
			if (_tilePreviews[i].IsInValidPosition)
			{
				_tilePreviews[i].CreateTile();
			}
		}

		_tilePreviews.Clear();
	}
}
