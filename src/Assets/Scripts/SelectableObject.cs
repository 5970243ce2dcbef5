/*
 * Gives a game object its icon, display name and info-panel tabs, and relays selection events to
 * its ISelectable components. Start caches those components and fills in a blank display name, so
 * OnSelected and OnDeselected need Start to have run first. Capabilities are gathered from
 * capability components once and then cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectableObject : MonoBehaviour, INonSavable
{
	[SerializeField]
	private Sprite _icon;
    public Sprite Icon { get { return _icon; } }

	[SerializeField]
	private string _displayName;
    public string DisplayName { get { return _displayName; } }

    private List<ObjectCapability> _capabilities;

    private ISelectable[] _selectables;

    [SerializeField]
    [EnumMask]
    private InfoPanelTabType _applicableTabs = (InfoPanelTabType)EnumMask.Everything;
    public InfoPanelTabType ApplicableTabs { get { return _applicableTabs; } }

	void Start()
	{
        _selectables = GetComponents<ISelectable>();

		if (_displayName.IsNullOrEmpty())
			_displayName = gameObject.GetSanitisedName().SplitCamelCase();
	}

	public void OnSelected()
    {
        for (int i = 0; i < _selectables.Length; i++)
            _selectables[i].OnSelected();
    }

	public void OnDeselected()
    {
        for (int i = 0; i < _selectables.Length; i++)
            _selectables[i].OnDeselected();
    }

	public virtual List<ObjectCapability> GetCapabilities()
	{
        // Built on the first call only; capability components added later are not picked up here.
        if (_capabilities == null)
        {
            _capabilities = new List<ObjectCapability>();

            ICapability[] capabilityModules = GetComponents<ICapability>();
            for (int i = 0; i < capabilityModules.Length; i++)
                _capabilities.Add(capabilityModules[i].GetCapability());

            IMultiCapability[] multiCapabilityModules = GetComponents<IMultiCapability>();
            for (int i = 0; i < multiCapabilityModules.Length; i++)
                _capabilities.AddRange(multiCapabilityModules[i].GetCapabilities());
        }

        return _capabilities;
	}

    public void SetIcon(Sprite icon)
    {
        _icon = icon;
    }
}
