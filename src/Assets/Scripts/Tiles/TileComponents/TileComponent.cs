/*
 * Base for tile add-ons; Awake caches the sibling Tile, so overrides must call base.Awake().
 */
using UnityEngine;

[RequireComponent(typeof(Tile))]
public class TileComponent : MonoBehaviour {

	protected Tile _tile;

	public Tile Tile { get { return _tile; } }

	public virtual void Awake() {
		_tile = GetComponent<Tile>();
	}
}
