/*
 * Groups connected tiles into one region and records, as bitmasks, which commodities its connected
 * producers and requesters deal in.
 */
using UnityEngine;
using System.Collections.Generic;

public class Region {
	private List<Tile> _connectedTiles = new List<Tile>();

	private Commodity _connectedCommodityProducers = EnumMask.Nothing;
	private Commodity _connectedCommodityRequesters = EnumMask.Nothing;

	public List<Tile> Tiles {
		get { return _connectedTiles; }
	}

	public void AddTile(Tile tile) {
		// Also tells the tile, so the tile's ConnectedRegions and this list stay in step.
		_connectedTiles.Add(tile);
		tile.OnAddedToRegion(this);
	}

	public bool ContainsTile(Tile tile) {
		return _connectedTiles.Contains(tile);
	}

	public bool CanRequestCommodity(Commodity commodity) {
		return EnumMask.Contains(_connectedCommodityRequesters, commodity);
	}

	public bool CanProduceCommodity(Commodity commodity) {
		return EnumMask.Contains(_connectedCommodityProducers, commodity);
	}

	public void ConnectCommodityRequester(CommodityRequester requester) {
		EnumMask.SetFlagTrue(ref _connectedCommodityRequesters, requester.Commodity);
	}

	public void ConnectCommodityProducer(CommodityProducer producer) {
		EnumMask.SetFlagTrue(ref _connectedCommodityProducers, producer.Commodity);
	}

	public void ClearConnectedCommodities() {
		// Empties both masks and leaves the tile list untouched.
		_connectedCommodityRequesters = EnumMask.Nothing;
		_connectedCommodityProducers = EnumMask.Nothing;
	}
}
