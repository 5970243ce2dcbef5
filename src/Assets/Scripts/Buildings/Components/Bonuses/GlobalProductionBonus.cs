/*
 * Adds a per-level amount to the player's global ProductionTime bonus when the monolith connects,
 * and shows each level's amount as a percentage.
 */
using UnityEngine;

[RequireComponent(typeof(Monolith))]
public class GlobalProductionBonus : MonolithBonusComponent, IGlobalBonusGranter
{
    [SerializeField] [EnumIndexed(typeof(MonolithBonusLevel))]
    private float[] _productionRateBonuses;

    public void GrantGlobalBonus(MonolithBonusLevel level)
    {
        _bonusLevelWhenConnected = level;

        float currentBonus = Player.Instance.GetGlobalBonus(GlobalBonus.ProductionTime);
        // This adds to the running global total rather than overwriting it, so bonuses from
        // several monoliths combine.
        currentBonus += _productionRateBonuses[(int)level];
        Player.Instance.SetGlobalBonus(GlobalBonus.ProductionTime, currentBonus);
    }

    public override string GetBonusNum(int level)
    {
        // The value is a fraction, so 0.25 is displayed as "25%".
        return _productionRateBonuses[level] * 100f + "%";
    }
}
