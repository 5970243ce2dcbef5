using UnityEngine;

/// <summary>
/// Marker subtype: behaves like ObjectCapability and differs only by type.
/// </summary>
public class ProvidesServiceCapability : ObjectCapability
{
	public ProvidesServiceCapability(string text, Sprite sprite, string spriteTooltipText)
		: base(text, sprite, spriteTooltipText)
	{

	}
}
