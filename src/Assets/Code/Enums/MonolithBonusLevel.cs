public enum MonolithBonusLevel
{
	Normal,
	Quarter,
	Half,
	Highest
}
