using UnityEngine;

/// <summary>
/// Marker subtype: behaves like ObjectCapability and differs only by type.
/// </summary>
public class ProduceCapability : ObjectCapability
{
	public ProduceCapability(string text, Sprite sprite, string spriteTooltipText)
		: base(text, sprite, spriteTooltipText)
	{

	}
}
