public interface ICapability
{
	ObjectCapability GetCapability();
}
