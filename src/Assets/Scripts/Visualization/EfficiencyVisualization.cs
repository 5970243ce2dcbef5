/*
 * Colours each building that has an efficiency by its average efficiency, on the manager's
 * good-to-bad scale.
 */
using UnityEngine;

public class EfficiencyVisualization : Visualization {
    public EfficiencyVisualization(string name)
        : base(name) {
    }

    public override bool IsTileAffected(Tile tile) {
        return tile.HasBuilding && tile.Building.HasEfficiency;
    }

    public override Color GetTileColour(Tile tile) {
        return VisualizationManager.Instance.GetGoodBadColour(tile.Building.History.GetAverageEfficiency());
    }
}
