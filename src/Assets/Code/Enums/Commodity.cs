public enum Commodity
{
	Dust,
	Goop,
	Minerals,
	Fruit,
	RefinedDust,
	DistilledGoop,
	Metal,
	CompactFruit
}
