/*
 * Adds a per-level number of seconds to the player's global ScoutingTime bonus on connection, and
 * shows each level's value with an "s" suffix.
 */
using UnityEngine;

[RequireComponent(typeof(Monolith))]
public class ScoutingTimeBonus : MonolithBonusComponent, IGlobalBonusGranter
{
    [SerializeField] [EnumIndexed(typeof(MonolithBonusLevel))]
    private float[] _scoutTimeBonuses;

    public void GrantGlobalBonus(MonolithBonusLevel level)
    {
        _bonusLevelWhenConnected = level;
        float currentBonus = Player.Instance.GetGlobalBonus(GlobalBonus.ScoutingTime);
        // The level's seconds are added to the existing total, so grants from separate monoliths
        // stack.
        currentBonus += _scoutTimeBonuses[(int)level];
        Player.Instance.SetGlobalBonus(GlobalBonus.ScoutingTime, currentBonus);
    }

    public override string GetBonusNum(int level)
    {
        return _scoutTimeBonuses[level].ToString() + "s";
    }
}
