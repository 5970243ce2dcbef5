/*
 * Each frame, adds science to TechManager at a per-minute rate scaled by the building's chained
 * productivity modifiers. It also reports whether it produced that frame. Its consumption modifier
 * zeroes consumption while nothing is being researched.
 */
using UnityEngine;

public class ScienceProducer : BuildingComponent, IConsumptionModifier, ICapability
{
    [SerializeField]
    [NotNegative]
    [Tooltip("Science output per minute")]
    private int _scienceProductionRate = 1;

    /// <summary>
    /// Set at the end of each Update, so readers see the previous frame's result.
    /// </summary>
    private bool _producedScienceLastFrame;
    public bool IsProducingScience => _producedScienceLastFrame;
    public int ProductionRate => _scienceProductionRate;

    private void Update()
    {
        float productivity = 1;
        // Modifiers are applied in array order, each taking the previous output, starting from 1.
        for (int i = 0; i < _building.ProductivityModifiers.Length; i++)
        {
            productivity = _building.ProductivityModifiers[i].ModifyProductivity(productivity);
        }

        // Converts per-minute output to a per-frame amount. For example, a rate of 6 at
        // productivity 1 over a 0.5 s frame gives 6 × 0.5 / 60 = 0.05 science.
        TechManager.Instance.GainScience(productivity * Time.deltaTime * _scienceProductionRate / 60);
        _producedScienceLastFrame = productivity > 0;
    }

    public float ModifyConsumption(float inputConsumption)
    {
        // Consumption passes through only while research is active, so idle science buildings
        // consume nothing.
        return TechManager.Instance.IsCurrentlyResearching ? inputConsumption : 0;
    }

    public ObjectCapability GetCapability()
    {
        return new ObjectCapability($"Produces {_scienceProductionRate} x", IconManager.Instance.ScienceIconSprite, "Sciences per minute");
    }
}
