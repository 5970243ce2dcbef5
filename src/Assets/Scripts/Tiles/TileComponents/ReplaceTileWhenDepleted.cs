/*
 * Every frame, once the sibling DepletableTile is empty, TileManager is asked to replace this tile
 * with the configured type.
 */
using UnityEngine;

[RequireComponent(typeof(DepletableTile))]
public class ReplaceTileWhenDepleted : TileComponent {
	[SerializeField] private TileType _replacementTile;

	private DepletableTile _resource;

	public override void Awake() {
		base.Awake();
		_resource = GetComponent<DepletableTile>();
	}

	private void Update() {
		if (_resource.IsDepleted) {
			SingletonBehaviour<TileManager>.Instance.ReplaceTile(_tile, _replacementTile);
		}
	}
}
