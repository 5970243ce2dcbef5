/// <summary>
/// Maps a tile type to the name of the commodity it yields, via NameManager, for mountains, dust
/// fields and forests; any other type falls back to its enum name.
/// </summary>
public static class TileTypeExtensions {
    public static string GetResourceName(this TileType tileType) {
        switch (tileType) {
            case TileType.Mountains: return NameManager.Instance.GetCommodityName(Commodity.Minerals);
            case TileType.DustFields: return NameManager.Instance.GetCommodityName(Commodity.Dust);
            case TileType.Forest: return NameManager.Instance.GetCommodityName(Commodity.Goop);
        }
        return tileType.ToString();
    }
}
