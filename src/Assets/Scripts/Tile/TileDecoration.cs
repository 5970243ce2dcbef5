/*
 * Decorative sprite that, on Awake, attaches itself to the tile at its position, registers with
 * that tile and with the TileManager, and can be faded to show or hide it.
 */
using UnityEngine;

public class TileDecoration : MonoBehaviour
{
	[SerializeField] bool _underHang;

	Tile _tile;
	SpriteRenderer _renderer;

	public bool DestroyOnBuilding { get { return !_underHang; } }

	void Awake()
	{
		_renderer = GetComponent<SpriteRenderer>();

		_tile = TileManager.Instance.GetTileAtPosition(transform.position);
		transform.parent = _tile.transform;
		_tile.RegisterDecoration(this);

		TileManager.Instance.RegisterTileDecoration(this);
			
		_renderer.SortByPosition();
		if (_underHang)
		{
			// Under-hang decorations are sorted again with an argument of 5. Decorations without
			// under-hang report DestroyOnBuilding as true.
			_renderer.SortByPosition(5);
		}
	}

	void OnDestroy()
	{
		if (Game.Exists)
		{
			_tile.DeregisterDecoration(this);
			TileManager.Instance.DeregisterTileDecoration(this);
		}
	}

	public void SetVisibility(bool visible)
	{
		_renderer.color = _renderer.color.WithAlpha(visible ? 1f : 0.25f);
	}
}
