/*
 * Toolbar button for one building category. A click toggles that category's panel in the parent
 * ToolbarDisplay and hides the island display when opening it. Each frame, its selected look
 * follows whether the toolbar is showing its category.
 */
using UnityEngine;

public class BuildingCategoryButton : PulsingSelectableButtonBehaviour
{
	[SerializeField] private BuildingCategory _category;

	private ToolbarDisplay _toolbar;

	private bool IsShowingCategory
	{
		get { return _toolbar.IsShowingBuildingCategory && _toolbar.CurrentShowingBuildingCategory.Category == _category; }
	}

	// Registered in Awake: TutorialManager.Start hides category buttons through the toolbar
	public override void Awake()
	{
		base.Awake();
		_toolbar = GetComponentInParent<ToolbarDisplay>();
		_toolbar.RegisterCategoryButton(this, _category);
	}

	protected override void OnClick()
	{
		base.OnClick();
		UIManager.Instance.PlayBuildMenuClick();

		if (IsShowingCategory)
		{
			_toolbar.HideBuildingCategory();
		}
		else
		{
			UIManager.Instance.IslandDisplay.Hide();
			_toolbar.ShowBuildingCategory(_category);
		}
	}

	private void Update()
	{
		// Polled every frame, so the highlight also follows category changes made from elsewhere.
		SetSelected(IsShowingCategory);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
