/*
 * Adds this monolith's building discount for the connected level to the player's global
 * BuildingDiscount total, and shows each level's reduction as a percentage.
 */
using UnityEngine;

public class BuildingCostBonus : MonolithBonusComponent, IGlobalBonusGranter
{
    [SerializeField] [EnumIndexed(typeof(MonolithBonusLevel))]
    private float[] _buildingCostReductions;

    public void GrantGlobalBonus(MonolithBonusLevel level)
    {
        _bonusLevelWhenConnected = level;

        float currentReduction = Player.Instance.GetGlobalBonus(GlobalBonus.BuildingDiscount);
        // The value is added to the player's existing total, so grants from several monoliths, or
        // repeated grants, stack.
        currentReduction += _buildingCostReductions[(int)level];
        Player.Instance.SetGlobalBonus(GlobalBonus.BuildingDiscount, currentReduction);
    }

    public override string GetBonusNum(int level)
    {
        // Reductions are stored as fractions, so 0.15 is shown as "15%".
        return _buildingCostReductions[level] * 100f + "%";
    }
}
