/// <summary>
/// Notified when selection moves onto or away from the implementer.
/// </summary>
public interface ISelectable
{
	void OnSelected();
	void OnDeselected();
}
