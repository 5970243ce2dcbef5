/*
 * Selectable tab button that stores its tab type and owning info panel, and labels itself with the
 * upper-cased first letter of the tab's name.
 */
using UnityEngine;

public class InfoPanelTabButton : SelectableButtonBehaviour
{
	private InfoPanelTabType _tab;
	public InfoPanelTabType Tab { get { return _tab; } }

	private InfoPanel _infoPanel;

	public void Setup(InfoPanelTabType tab, InfoPanel infoPanel)
	{
		_infoPanel = infoPanel;
		_tab = tab;
		_text.text = char.ToUpper(tab.ToString()[0]).ToString();
	}

	protected override void OnClick()
	{
		base.OnClick();
	}
}
