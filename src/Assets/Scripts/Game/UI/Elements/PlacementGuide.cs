/*
 * Read-only value holding a placement hint. The text-and-sprite constructor leaves ShowInvalidIcon
 * false, while the sprite-only constructor sets empty text and turns ShowInvalidIcon on.
 */
using UnityEngine;

public struct PlacementGuide
{
    private string _text;
    private Sprite _sprite;
    private bool _showInvalidIcon;

    public PlacementGuide(string text, Sprite sprite)
    {
        _text = text;
        _sprite = sprite;
        _showInvalidIcon = false;
    }

    public PlacementGuide(Sprite sprite)
    {
        _text = string.Empty;
        _sprite = sprite;
        _showInvalidIcon = true;
    }

    public string Text {
        get { return _text; }
    }

    public Sprite Sprite {
        get { return _sprite; }
    }

    public bool ShowInvalidIcon {
        get { return _showInvalidIcon; }
    }
}
