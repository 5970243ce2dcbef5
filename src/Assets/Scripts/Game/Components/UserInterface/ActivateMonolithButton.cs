using UnityEngine;

public class ActivateMonolithButton : ButtonBehaviour
{
	private Monolith _monolith;

	public void SetTargetObject(SelectableObject targetObject)
	{
		_monolith = targetObject.GetComponent<Monolith>();
	}

	private void Update()
	{
		_button.interactable = _monolith != null && _monolith.IsConnected && !_monolith.IsActivated;
	}

	protected override void OnClick()
	{
		_monolith.ActivateMonolith();
	}
}
