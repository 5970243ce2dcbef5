/*
 * Adds a whole-number, per-level amount to the player's global MatterGain bonus on connection, and
 * displays it as a plain number.
 */
using UnityEngine;

[RequireComponent(typeof(Monolith))]
public class MatterGainBonus : MonolithBonusComponent, IGlobalBonusGranter
{
    [SerializeField] [EnumIndexed(typeof(MonolithBonusLevel))]
    private int[] _matterGainBonuses;

    public void GrantGlobalBonus(MonolithBonusLevel level)
    {
        _bonusLevelWhenConnected = level;

        // The stored float is floored before the level's amount is added, so any fractional part
        // of the existing total is dropped when it is written back.
        int currentBonus = Mathf.FloorToInt(Player.Instance.GetGlobalBonus(GlobalBonus.MatterGain));
        currentBonus += _matterGainBonuses[(int)level];
        Player.Instance.SetGlobalBonus(GlobalBonus.MatterGain, currentBonus);
    }

    public override string GetBonusNum(int level)
    {
        return _matterGainBonuses[level].ToString();
    }
}
