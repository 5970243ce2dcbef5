/*
 * Rebuilds all regions from scratch. Each tile with a traversable building joins the region of a
 * neighbouring traversable tile already placed, regions that meet are merged, and a tile with no
 * placed neighbour starts a new region. Non-traversable neighbours are then attached to each
 * adjoining region, so one such tile can belong to several regions.
 */
using System.Collections.Generic;

public class RegionManager : SingletonBehaviour<RegionManager> {
	private List<Region> _regions = new List<Region>();

	[UnityEngine.SerializeField]
	private bool _showRegionCountDebug;






	#region Public Methods

	public void CalculateRegions() {
		WorldManager.Instance.TriggerWorldEvent(WorldEvent.CommodityNetworkChange);

		for (int i = 0; i < _regions.Count; i++) {
			_regions[i].ClearConnectedCommodities();
		}
		_regions.Clear();

		Traversable[] traversableBuildings = BuildingManager.Instance.GetBuildingComponents<Traversable>();

		// Each traversable building's tile is queued exactly once; the loop below never adds to
		// the queue.
		Queue<Tile> frontier = new Queue<Tile>();
		for (int i = 0; i < traversableBuildings.Length; i++) {
			frontier.Enqueue(traversableBuildings[i].Building.Tile);
		}


		foreach (Tile tile in TileManager.Instance.AllTiles) {
			tile.ClearRegions();
		}

		while (frontier.Count > 0) {
			Tile tile = frontier.Dequeue();
			Tile[] neighbours = TileManager.Instance.GetNeighbours(tile);

			Region masterRegion = null;

			for (int i = 0; i < neighbours.Length; i++) {
				Tile neighbour = neighbours[i];

				var neighbourRegions = neighbour.ConnectedRegions;
				// Only neighbours already placed in a region count, so queue order decides which
				// region a tile reaches first.
				if (neighbourRegions.Count > 0 && neighbour.HasBuilding && neighbour.Building.IsTraversable) {
					if (masterRegion == null) {
						masterRegion = neighbourRegions[0];
						masterRegion.AddTile(tile);
					}
					else {
						if (masterRegion != neighbourRegions[0]) {
							// The region found first is folded into this neighbour's region, which
							// then becomes the master for the rest of the scan.
							CombineRegions(neighbourRegions[0], masterRegion);
							masterRegion = neighbourRegions[0];//Needing to do this here is a bit hacky but they won't know about each other until the combining process has finished executing
						}
					}
				}
			}

			if (masterRegion == null) {
				masterRegion = new Region();
				_regions.Add(masterRegion);
				masterRegion.AddTile(tile);
			}
		}

		//Make tiles in non-traversable neighbours of traversable buildings part of corresponding region.
		for (int i = 0; i < traversableBuildings.Length; i++) {
			Tile[] neighbours = TileManager.Instance.GetNeighbours(traversableBuildings[i].Building.Tile);
			// Traversable tiles hold a single region at this point, so index 0 is the region they
			// belong to.
			Region masterRegion = traversableBuildings[i].Building.Tile.ConnectedRegions[0];

			for (int k = 0; k < neighbours.Length; k++) {
				Tile neighbour = neighbours[k];

				if (!neighbour.HasBuilding || !neighbour.Building.IsTraversable) {
					if (!neighbour.IsInRegion(masterRegion)) {
						masterRegion.AddTile(neighbour);
					}
				}
			}
		}
	}

	private void CombineRegions(Region masterRegion, Region absorbedRegion) {
		for (int i = 0; i < absorbedRegion.Tiles.Count; i++) {
			// Each tile is cleared of the absorbed region before joining the master. The absorbed
			// region's own list is left as is, and the region is dropped from _regions.
			absorbedRegion.Tiles[i].ClearRegions();
			masterRegion.AddTile(absorbedRegion.Tiles[i]);
		}
		_regions.Remove(absorbedRegion);
	}

	#endregion Public Methods
}
