/*
 * A tool that demolishes the building on a clicked tile and refunds half its matter cost, rounded
 * down.
 */
using UnityEngine;

public class DestroyTool : UITool
{
    public override void UseTool(Tile tile)
    {
        if (tile != null && tile.HasBuilding)
        {
            if (BuildingManager.Instance.TryDestroyBuilding(tile.Building))
            {
                // Add matter to player
                var matterGain = Mathf.FloorToInt(tile.Building.MatterCost * 0.5f);
                UIManager.Instance.ShowFloatingText("+" + matterGain + " " + Symbols.Matter, tile.transform.position);
                Player.Instance.GainMatter(matterGain);
            }
        }
    }

    public override void OnSelected()
    {
        base.OnSelected();
        // Selecting this tool closes the island display and any open building category. It also
        // swaps the mouse cursor until OnDeselected restores the default.
        UIManager.Instance.IslandDisplay.Hide();
        UIManager.Instance.Toolbar.HideBuildingCategory();
        Cursor.SetCursor(IconManager.Instance.DestroyToolMouseCursorSprite, Vector2.zero, CursorMode.Auto);
    }

    public override void OnDeselected()
    {
        base.OnDeselected();
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }
}
