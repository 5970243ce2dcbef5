/*
 * Adds a whole-number, per-level increase to the player's global MatterCap value when the monolith
 * connects, and shows it as a plain number.
 */
using UnityEngine;

[RequireComponent(typeof(Monolith))]
public class MatterCapBonus : MonolithBonusComponent, IGlobalBonusGranter
{
    [SerializeField] [EnumIndexed(typeof(MonolithBonusLevel))]
    private int[] _matterCapBonus;

    public void GrantGlobalBonus(MonolithBonusLevel level)
    {
        _bonusLevelWhenConnected = level;

        float currentBonus = Player.Instance.GetGlobalBonus(GlobalBonus.MatterCap);
        // The int entry is widened to float and added to the stored cap bonus, so grants
        // accumulate.
        currentBonus += _matterCapBonus[(int)level];
        Player.Instance.SetGlobalBonus(GlobalBonus.MatterCap, currentBonus);
    }

    public override string GetBonusNum(int level)
    {
        // No percent sign is added, because this bonus is an absolute amount, not a fraction.
        return _matterCapBonus[level].ToString();
    }
}
