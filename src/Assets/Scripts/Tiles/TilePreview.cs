/*
 * A ghost of a tile being placed. Setup copies the prefab's sprites onto the preview's own
 * renderers, and Update recolours them each frame by whether the position is valid and empty.
 * CreateTile then spawns the real prefab at the preview's current position.
 */
using UnityEngine;

public class TilePreview : MonoBehaviour {

	[SerializeField] private Color _validColour;
	[SerializeField] private Color _invalidColour;
	[SerializeField] private Color _discardableColour;

	private SpriteRenderer[] _spriteRenderers;
	private SpriteRenderer[] _prefabRenderers;
	private GameObject _tilePrefab;
	private HexCoordinate _coordinate;
	private bool _validPosition;
	private bool _canDiscard;

	public HexCoordinate Coordinate {
		get { return _coordinate; }
	}
	public bool IsInValidPosition {
		get { return _validPosition; }
	}

	private void Awake() {
		_spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
	}

	public void Setup(GameObject tilePrefab, HexCoordinate coordinate) {
		_coordinate = coordinate;
		_tilePrefab = tilePrefab;
		// Renderers are matched by index; preview renderers beyond the prefab's count are
		// disabled, and Update skips them.
		_prefabRenderers = _tilePrefab.GetComponentsInChildren<SpriteRenderer>(true);
		for (int j = 0; j < _spriteRenderers.Length; j++) {
			if (j >= _prefabRenderers.Length) {
				_spriteRenderers[j].enabled = false;
			} else {
				_spriteRenderers[j].sprite = _prefabRenderers[j].sprite;
				_spriteRenderers[j].enabled = true;
			}
		}
	}
	public void SetDiscardableState(bool canDiscard) {
		_canDiscard = canDiscard;
	}

	private void Update() {
		// This is recomputed every frame from the current transform, so moving the preview updates
		// IsInValidPosition.
		_validPosition = TileManager.Instance.IsPositionValid(transform.position) && TileManager.Instance.IsPositionEmpty(transform.position);
		for (int i = 0; i < _spriteRenderers.Length; i++) {
			if (!_spriteRenderers[i].enabled) {
				continue;
			}
			_spriteRenderers[i].SortByPosition();
			if (_validPosition) {
				_spriteRenderers[i].color = _validColour;
				// On a valid spot, each renderer takes the sorting layer and object layer of the
				// prefab renderer at the same index, which Setup must already have filled.
				_spriteRenderers[i].sortingLayerID = _prefabRenderers[i].sortingLayerID;
				_spriteRenderers[i].gameObject.layer = _prefabRenderers[i].gameObject.layer;
			} else {
                // An invalid spot uses the discardable colour after SetDiscardableState(true), and
                // the invalid colour otherwise.
                if (_canDiscard) {
                    _spriteRenderers[i].color = _discardableColour;
                } else {
                    _spriteRenderers[i].color = _invalidColour;
                }
                _spriteRenderers[i].sortingLayerID = 716161841;
                _spriteRenderers[i].gameObject.layer = Layer.Building;
            }
		}
	}
	public void CreateTile() {
		Instantiate(_tilePrefab, transform.position, Quaternion.identity);
	}
}
