/*
 * Adds a per-level fraction to the player's global WorkerSpeed bonus when the monolith connects,
 * and shows each level's value as a percentage.
 */
using UnityEngine;

[RequireComponent(typeof(Monolith))]
public class WorkerSpeedBonus : MonolithBonusComponent, IGlobalBonusGranter
{
    [SerializeField] [EnumIndexed(typeof(MonolithBonusLevel))]
    private float[] _bonusSpeeds;

    public void GrantGlobalBonus(MonolithBonusLevel level)
    {
        _bonusLevelWhenConnected = level;

        float currentBonus = Player.Instance.GetGlobalBonus(GlobalBonus.WorkerSpeed);
        currentBonus += _bonusSpeeds[(int)level];
        // Stacks onto the current global WorkerSpeed value instead of replacing it.
        Player.Instance.SetGlobalBonus(GlobalBonus.WorkerSpeed, currentBonus);
    }

    public override string GetBonusNum(int level)
    {
        return _bonusSpeeds[level] * 100f + "%";
    }
}
