/*
 * Raises the player's production bonus for one chosen commodity by an amount set per monolith
 * level, and fills the display text with that commodity's name.
 */
using UnityEngine;

[RequireComponent(typeof(Monolith))]
public class CommodityProductionBonus : MonolithBonusComponent, IGlobalBonusGranter
{
    [SerializeField] [EnumIndexed(typeof(MonolithBonusLevel))]
    private float[] _productionRateBonuses;

    [SerializeField]
    private Commodity _commodityType;

    public void GrantGlobalBonus(MonolithBonusLevel level)
    {
        _bonusLevelWhenConnected = level;

        float currentBonus = Player.Instance.GetCommodityProductionBonus(_commodityType);
        // The bonus is added to the commodity's current total, so separate grants add up. For
        // example, a total of 0.1 plus a level entry of 0.2 gives 0.3.
        currentBonus += _productionRateBonuses[(int)level];
        Player.Instance.SetCommodityProductionBonus(_commodityType, currentBonus);
    }

    public override string GetBonusNum(int level)
    {
        return _productionRateBonuses[level] * 100f + "%";
    }

    public override string GetBonusText()
    {
        // _monolithBonusText is used as a format string, and the commodity name goes into its
        // placeholder.
        return string.Format(_monolithBonusText, NameManager.Instance.GetCommodityName(_commodityType));
    }
}
