/*
 * When a building attaches to this tile, TileManager is asked to swap the tile for the configured
 * replacement type.
 */
using UnityEngine;

public class ReplaceTileWhenBuiltOn : TileComponent, IBuildingAttachmentListener {
	[SerializeField] private TileType _replacementTileType;

	public void OnBuildingAttached(Building building) {
		SingletonBehaviour<TileManager>.Instance.ReplaceTile(_tile, _replacementTileType);
	}
}
