/*
 * Holds one capability entry: its text, an optional sprite with tooltip text, a flag saying
 * whether the sprite replaces the bullet, and a text colour. The colour starts white and can be
 * changed with SetColour; subclasses may set the flag and colour directly.
 */
using UnityEngine;

public class ObjectCapability
{
	private string _text;

	private Sprite _sprite;
	private string _spriteTooltipText;

	protected bool _spriteReplacesBullet;
	protected Color _textColour;

	public ObjectCapability(string text, Sprite sprite, string spriteTooltipText)
	{
		_text = text;
		_sprite = sprite;
		_spriteTooltipText = spriteTooltipText;
		_spriteReplacesBullet = false;
		_textColour = Color.white;
	}

	/// <summary>
	/// The text-only form leaves the sprite and tooltip null, so HasSprite is false and the bullet
	/// flag keeps its default of false.
	/// </summary>
	public ObjectCapability(string text)
	{
		_text = text;
		_textColour = Color.white;
	}

	public string Text { get { return _text; } }

	public Sprite Sprite { get { return _sprite; } }
	public string SpriteTooltipText { get { return _spriteTooltipText; } }
	public bool HasSprite { get { return _sprite != null; } }
	public bool SpriteReplacesBullet { get { return _spriteReplacesBullet; } }

	public Color TextColour { get { return _textColour; } }
	public void SetColour(Color colour) { _textColour = colour; }
}
