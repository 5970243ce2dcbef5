/*
 * Ghost sprite that follows the mouse while placing a building. It is tinted by whether the
 * building prefab can be built on the hovered tile, and hidden while the mouse is over UI.
 */
using UnityEngine;

public class BuildingPreview : MonoBehaviour
{
    [SerializeField]
    private Color _validColour;

    [SerializeField]
    private Color _invalidColour;

    private Sprite _prefabSprite;
    private int _prefabSortingLayerID;
    
    private SpriteRenderer _spriteRenderer;
    private Building _building;

    private bool _validPosition;
    /// <summary>
    /// Updated each frame. It is true only when the mouse is over a tile that the prefab's Building
    /// accepts.
    /// </summary>
    public bool IsInValidPosition => _validPosition;

    /// <summary>
    /// Must be called before the first Update, which relies on the building and the sprite renderer
    /// created here.
    /// </summary>
    public void Setup(GameObject buildingPrefab)
    {
        _building = buildingPrefab.GetComponent<Building>();
        // Passing true also finds a BuildingSprite on an inactive child of the prefab.
        _prefabSprite = buildingPrefab.GetComponentInChildren<BuildingSprite>(true).Sprite;
        _prefabSortingLayerID = buildingPrefab.GetComponentInChildren<BuildingSprite>(true).SortingLayerID;

        // A new child object holds the renderer so it can be positioned and sorted apart from the
        // preview root.
        _spriteRenderer = new GameObject("Sprite").AddComponent<SpriteRenderer>();
        _spriteRenderer.gameObject.layer = Layer.Building;
        _spriteRenderer.transform.parent = transform;
        _spriteRenderer.transform.localPosition = Vector3.zero;
        _spriteRenderer.sprite = _prefabSprite;
    }

    private void Update()
    {
        // Snaps to the hovered hex coordinate's position rather than the raw mouse position.
        transform.position = TileManager.Instance.MouseCoordinate.GetCartesian();

        if (TileManager.Instance.IsMouseOverTile)
        {
            // Asks the prefab's Building whether it can be built on the hovered tile, since no
            // placed instance exists yet.
            _validPosition = _building.CanBeBuiltOnTile(TileManager.Instance.MouseTile);
        }
        else
        {
            _validPosition = false;
        }

        // Re-sorts every frame because the preview's position changes as the mouse moves.
        _spriteRenderer.SortByPosition();

        _spriteRenderer.enabled = !UIManager.Instance.IsMouseOverUI;
        if (_validPosition)
        {
            _spriteRenderer.color = _validColour;
            // A valid preview uses the prefab's own sorting layer. An invalid one switches to a
            // fixed layer ID.
            _spriteRenderer.sortingLayerID = _prefabSortingLayerID;
        }
        else
        {
            _spriteRenderer.color = _invalidColour;
            _spriteRenderer.sortingLayerID = 716161841;
        }
    }
}
