public interface IProductionListener
{
	void OnProductionStarted(Commodity commodity);
	void OnProductionCompleted(Commodity commodity);
}
