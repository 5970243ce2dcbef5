public interface IMultiCapability
{
	ObjectCapability[] GetCapabilities();
}
