public interface IGlobalBonusGranter
{
	void GrantGlobalBonus(MonolithBonusLevel level);
}
