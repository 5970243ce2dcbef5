public interface IConsumptionModifier
{
	float ModifyConsumption(float inputConsumption);
}
