using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfoPanel : MonoBehaviour
{
	[SerializeField] private Text _nameText;
	[SerializeField] private Image _iconImage;
	[SerializeField] private Text _descriptionText;
	[SerializeField, EnumIndexed(typeof(InfoPanelTabType))] private GameObject[] _tabPages;
	[SerializeField] private GameObject _statPrefab;
	[SerializeField] private Transform _statParent;

	private SelectableObject _targetObject;
	private InfoPanelSection[] _sections;
	private InfoPanelTabButton[] _tabButtons;
	private InfoPanelTabType _currentTab;
	private ChildPool<Text> _statTexts;
	private List<InfoPanelStat> _stats = new List<InfoPanelStat>();

	private void Awake()
	{
		_sections = GetComponentsInChildren<InfoPanelSection>(true);
		_tabButtons = GetComponentsInChildren<InfoPanelTabButton>(true);
		for (int i = 0; i < _tabButtons.Length; i++)
		{
			InfoPanelTabButton tabButton = _tabButtons[i];
			tabButton.GetComponent<Button>().onClick.AddListener(() => ShowTab(tabButton.Tab));
		}
		_statTexts = new ChildPool<Text>(_statParent, _statPrefab);
	}

	public void Show(SelectableObject selectedObject)
	{
		gameObject.SetActive(true);
		_targetObject = selectedObject;

		_nameText.text = selectedObject.DisplayName;
		_iconImage.sprite = selectedObject.Icon;
		_descriptionText.text = selectedObject.GetComponent<Description>().Text;

		// One tab button per applicable tab, in tab order
		int numTabs = 0;
		for (int i = 0; i < _tabPages.Length; i++)
		{
			if (selectedObject.ApplicableTabs.Contains((InfoPanelTabType)i))
			{
				_tabButtons[numTabs++].Setup((InfoPanelTabType)i, this);
			}
		}
		for (int i = 0; i < _tabButtons.Length; i++)
		{
			_tabButtons[i].gameObject.SetActive(i < numTabs);
		}
		ShowTab(selectedObject.ApplicableTabs.Contains(_currentTab) ? _currentTab : _tabButtons[0].Tab);

		for (int i = 0; i < _sections.Length; i++)
		{
			_sections[i].SetTargetObject(selectedObject);
		}
	}

	public void Hide()
	{
		_targetObject = null;
		gameObject.SetActive(false);
	}

	private void ShowTab(InfoPanelTabType tab)
	{
		_currentTab = tab;
		for (int i = 0; i < _tabPages.Length; i++)
		{
			_tabPages[i].SetActive(i == (int)tab);
		}
	}

	private void Update()
	{
		// The object was destroyed (e.g. its tile crumbled)
		if (_targetObject == null)
		{
			Hide();
			return;
		}

		for (int i = 0; i < _tabButtons.Length; i++)
		{
			_tabButtons[i].SetSelected(_tabButtons[i].Tab == _currentTab);
		}

		_stats.Clear();
		foreach (IShowsInfoPanelStat statShower in _targetObject.GetComponents<IShowsInfoPanelStat>())
		{
			if (statShower.ShouldShowInfoPanelStat())
				_stats.Add(statShower.GetInfoPanelStat());
		}
		foreach (IShowsInfoPanelStats statsShower in _targetObject.GetComponents<IShowsInfoPanelStats>())
		{
			_stats.AddRange(statsShower.GetInfoPanelStats());
		}

		_statTexts.SetElementCount(_stats.Count);
		for (int i = 0; i < _stats.Count; i++)
		{
			InfoPanelStat stat = _stats[i];
			_statTexts[i].text = stat.Value == null ? stat.Name : stat.Name + ": " + stat.Value;
			_statTexts[i].color = stat.Colour ?? (stat.Proportion.HasValue ? UIManager.Instance.GetGoodBadColour(stat.Proportion.Value) : Color.white);
		}
	}
}
