public enum TileType
{
	Plains,
	Pasture,
	DustFields,
	Mountains,
	Forest,
	Saplings
}
