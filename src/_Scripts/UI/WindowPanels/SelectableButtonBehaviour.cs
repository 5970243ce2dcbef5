/// <summary>
/// Button base that tracks a selected flag. SetSelected calls OnSelected or OnDeselected only when
/// the state changes, so repeated calls through it do nothing. Clicking does nothing by default.
/// </summary>
public abstract class SelectableButtonBehaviour : ButtonBehaviour
{
	protected bool _isSelected;

	public bool IsSelected { get { return _isSelected; } }

	protected override void OnClick()
	{
	}

	public virtual void OnSelected()
	{
		_isSelected = true;
	}

	public virtual void OnDeselected()
	{
		_isSelected = false;
	}

	public void SetSelected(bool selected)
	{
		if (selected && !_isSelected)
			OnSelected();
		else if (!selected && _isSelected)
			OnDeselected();
	}
}
