/// <summary>
/// Single parameterless callback, OnCommodityNetworkChange, with no change details passed.
/// </summary>
public interface ICommodityNetworkChangeListener
{
	void OnCommodityNetworkChange();
}
