using UnityEngine;

/// <summary>
/// Base for toolbar tools. Selecting a tool also selects its SelectableObject, and deselecting
/// clears it.
/// </summary>
public class UITool : SelectableButtonBehaviour
{
    public SelectableObject SelectableObject { get { return _selectable; } }

    private SelectableObject _selectable;

    public override void Awake()
    {
        base.Awake();
        _selectable = GetComponent<SelectableObject>();
    }

    public virtual void Update()
    {
        if (IsSelected)
        {
            // Cancel selection
            if (Mouse.GetButtonUp(Mouse.Button.Right) || Keyboard.GetKeyDown(KeyCode.Escape))
            {
                UIManager.Instance.DeselectTool();
            }
            else if (Mouse.GetButtonDown(Mouse.Button.Left) && !UIManager.Instance.IsMouseOverUI)
            {
                UseTool(TileManager.Instance.MouseTile);
            }
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        UIManager.Instance.SelectTool(this);
    }

    public override void OnSelected()
    {
        base.OnSelected();
        UIManager.Instance.SelectObject(_selectable);
    }

    public override void OnDeselected()
    {
        base.OnDeselected();
        UIManager.Instance.DeselectObject();
    }

    /// <summary>
    /// Called when the tool with the correct context is used (mouse clicked or otherwise).
    /// </summary>
    /// <param name="tile">Tile that the mouse is currently over.</param>
    public virtual void UseTool(Tile tile)
    {

    }
}
