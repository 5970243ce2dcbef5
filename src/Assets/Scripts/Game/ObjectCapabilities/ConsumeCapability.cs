/*
 * ObjectCapability subtype that passes its text, sprite and tooltip to the base unchanged.
 */
using UnityEngine;

public class ConsumeCapability : ObjectCapability
{
	public ConsumeCapability(string text, Sprite sprite, string spriteTooltipText)
		: base(text, sprite, spriteTooltipText)
	{

	}
}
