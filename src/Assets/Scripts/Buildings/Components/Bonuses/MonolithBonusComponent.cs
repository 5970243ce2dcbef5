/*
 * Base for monolith bonus components. It holds the display text and the level recorded when a
 * bonus was granted, and subclasses supply the per-level numbers through GetBonusNum.
 */
using UnityEngine;

[RequireComponent(typeof(ReactiveSelectableObject))]
public class MonolithBonusComponent : BuildingComponent
{
    [SerializeField]
    protected string _monolithBonusText;

    /// <summary>
    /// Stays null until a subclass's GrantGlobalBonus records a level. It is saved so the figure
    /// granted at connection can still be shown after a reload.
    /// </summary>
    [SaveField]
    protected MonolithBonusLevel? _bonusLevelWhenConnected;

    public override void Awake()
    {
        base.Awake();
    }

    public virtual string GetBonusText()
    {
        return _monolithBonusText;
    }

    public virtual string GetBonusNum(int level)
    {
        return string.Empty;
    }

    public virtual string GetLockedBonusNum()
    {
        // Returns an empty string when no level has been granted yet. Otherwise it formats the
        // recorded level through the subclass's GetBonusNum.
        return _bonusLevelWhenConnected.HasValue ? GetBonusNum((int)_bonusLevelWhenConnected.Value) : string.Empty;
    }
}
