/*
 * When research completes, raises the scout manager's discardable tile count by a configured
 * non-negative amount.
 */
using UnityEngine;

public class IncreaseDiscardableIslandCount : TechnologyComponent
{
    [SerializeField]
    [NotNegative]
    private int _additionalTiles = 1;

    public override void OnResearchComplete()
    {
        ScoutManager.Instance.IncreaseNumDiscardableTiles(_additionalTiles);
    }
}
