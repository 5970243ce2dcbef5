/*
 * Repeatedly runs a timed production cycle that grants a fixed amount of matter when it finishes.
 * The countdown speed is the product of the building's productivity modifiers, boosted when the
 * tile has the Fertilizer service. The same rate feeds the info-panel stats.
 */
using UnityEngine;

public class MatterProducer : BuildingComponent, IShowsInfoPanelStats
{
    [SerializeField]
    [NotNegative] private int _matterProductionValue = 10;

    [SerializeField]
    [NotNegative] private float _productionTime = 30;

    private float _productionTimeRemaining;
    /// <summary>
    /// Recomputed every frame in Update. Until the first Update it is 0, so the panel shows "Not
    /// Producing".
    /// </summary>
    private float _currentProductionRate;

    public bool IsProducing => _productionTimeRemaining > 0;

    public override void Awake()
    {
        base.Awake();
        WorldManager.Instance.TriggerWorldEvent(WorldEvent.CommodityNetworkChange);
    }

    private void Update()
    {
        _currentProductionRate = 1f;
        for (int i = 0; i < _building.ProductivityModifiers.Length; i++)
        {
            _currentProductionRate = _building.ProductivityModifiers[i].ModifyProductivity(_currentProductionRate);
        }

        if (_building.Tile.HasService(Service.Fertilizer))
        {
            // Fertilizer applies after all the modifiers, so it scales whatever rate they
            // produced.
            _currentProductionRate *= ServiceManager.Instance.ProductivityServiceMultiplier;
        }

        // A zero rate pauses the cycle without resetting it, and no new cycle starts.
        if (_currentProductionRate > 0)
        {
            if (IsProducing)
            {
                // A higher rate drains the timer faster. With 30 s and a rate of 2, a cycle lasts
                // 15 s.
                _productionTimeRemaining -= Time.deltaTime * _currentProductionRate;

                if (_productionTimeRemaining <= 0)
                {
                    CompleteProduction();
                }
            }
            else
            {
                // The next cycle starts on the frame after completion, because completion leaves
                // the remaining time at 0.
                StartProduction();
            }
        }
    }

    private void StartProduction()
    {
        _productionTimeRemaining = _productionTime;
    }

    private void CompleteProduction()
    {
        _productionTimeRemaining = 0;

        UIManager.Instance.ShowFloatingText($"+{_matterProductionValue} {Symbols.Matter}", transform.position);
        Player.Instance.GainMatter(_matterProductionValue);
    }

    public InfoPanelStat[] GetInfoPanelStats()
    {
        InfoPanelStat remainingTime;
        if (_currentProductionRate < Mathf.Epsilon)
        {
            remainingTime = new InfoPanelStat("Not Producing");
        }
        else
        {
            // This is the full cycle length at the current rate, not the time left: 30 / 1.5 shows
            // as "20s".
            remainingTime = new InfoPanelStat("Production Time", $"{_productionTime / _currentProductionRate:F0}s");
        }

        // Between cycles the remaining time is 0, so completion reads 100%.
        InfoPanelStat completion = new InfoPanelStat("Production", (1 - _productionTimeRemaining / _productionTime).ToString("P0"));

        return new[] { remainingTime, completion };
    }
}
