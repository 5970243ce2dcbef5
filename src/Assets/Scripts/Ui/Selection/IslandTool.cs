/*
 * Places a chosen island. A single preview is created in Awake and reused: SetIsland changes which
 * island it shows, Space rotates it, and a click asks it to place the island. While the tool is
 * selected, the island placement controls are shown and linked to that preview, and they are
 * unlinked on deselection.
 */
using UnityEngine;

public class IslandTool : UITool
{
    [SerializeField] private GameObject _islandPreviewPrefab;

    private IslandPreview _islandPreview;
    private Island _island; // The island associated with this island tool

    public override void Awake()
    {
        base.Awake();
        _islandPreview = Instantiate(_islandPreviewPrefab).GetComponent<IslandPreview>();
        _islandPreview.gameObject.SetActive(false);
    }

    public void SetIsland(Island island)
    {
        // Only a different island is passed on, so calling this again with the same island leaves
        // the preview and its rotation untouched.
        if (_island != island)
        {
            _island = island;
            _islandPreview.SetIsland(island);
        }
    }

    public override void Update()
    {
        base.Update();
        if (Keyboard.GetKeyDown(KeyCode.Space))
        {
            _islandPreview.RotateIsland(true);
        }
    }

    public override void UseTool(Tile tile)
    {
        base.UseTool(tile);
        // The clicked tile is not used here, because placement is left to the preview's own
        // position.
        _islandPreview.TryPlaceIsland();
    }

    public override void OnSelected()
    {
        base.OnSelected();
        _islandPreview.transform.position = TileManager.Instance.MouseCoordinate.GetCartesian();
        _islandPreview.gameObject.SetActive(true);
        UIManager.Instance.IslandPlacementControls.Show();
        UIManager.Instance.IslandPlacementControls.SetIslandPreview(_islandPreview);
    }

    public override void OnDeselected()
    {
        base.OnDeselected();
        _islandPreview.gameObject.SetActive(false);
        UIManager.Instance.IslandPlacementControls.Hide();
        UIManager.Instance.IslandPlacementControls.ClearIslandPreview();
        UIManager.Instance.PlacementGuideDisplays.SetElementCount(0);
    }
}
