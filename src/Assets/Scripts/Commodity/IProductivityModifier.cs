public interface IProductivityModifier
{
	float ModifyProductivity(float inputProductivity);
}
