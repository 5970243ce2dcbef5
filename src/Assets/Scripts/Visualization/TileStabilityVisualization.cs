/*
 * Covers every tile, with or without a building, colouring it by its stability on the manager's
 * good-to-bad scale.
 */
using UnityEngine;

public class TileStabilityVisualization : Visualization {
    public TileStabilityVisualization(string name)
        : base(name) {
    }

    public override bool IsTileAffected(Tile tile) {
        return true;
    }

    public override Color GetTileColour(Tile tile) {
        return VisualizationManager.Instance.GetGoodBadColour(tile.Stability);
    }
}
