/*
 * ObjectCapability subtype whose sprite is flagged to replace the bullet when shown.
 */
using UnityEngine;

public class MonolithBonusCapability : ObjectCapability
{
	public MonolithBonusCapability(string text, Sprite sprite, string spriteTooltipText)
		: base(text, sprite, spriteTooltipText)
	{
		_spriteReplacesBullet = true;
	}
}
