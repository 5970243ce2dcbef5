public enum Service
{
	Water,
	Fertilizer,
	Refrigeration,
	Power
}
