/*
 * Acts as the central hub for the on-screen interface. On wake it gathers the UI components
 * beneath it, including inactive ones, and exposes them to other code through read-only
 * properties. Each frame it hides the HUD while a popup panel or menu is open, and works out
 * whether the mouse is over UI that should block world clicks. It then passes input to exactly one
 * handler, in the order menu, popup panel, world. It owns the selection state (at most one
 * selected object and one selected tool) and keeps the info panel and tile selector in step with
 * it, while popup panels report themselves through OnShowPopupPanel and OnHidePopupPanel to drive
 * that input routing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class UIManager : SingletonBehaviour<UIManager> {
	[SerializeField]
	bool _alsoSelectObjectsInEditor;
	[SerializeField]
	Transform _hudParent;
	[SerializeField]
	GameObject _placementGuideDisplayPrefab;
	[SerializeField]
	GameObject _tileSelector;

	[SerializeField]
	HCLColour _goodColour;
	[SerializeField]
	HCLColour _badColour;

	/// <summary>
	/// One GameObject per HUDElement value, looked up by the enum's integer value in ShowHUDElement
	/// and HideHUDElement.
	/// </summary>
	[SerializeField]
	[EnumIndexed(typeof(HUDElement))]
	GameObject[] _HUDElements;

	IslandDisplay _islandDisplay;

	UITool _selectedTool;

	Canvas _canvas;

	/// <summary>
	/// Recomputed at the start of every UIManager Update, so readers of IsMouseOverUI see the
	/// result of the latest pass.
	/// </summary>
	bool _isMouseOverUI;
	/// <summary>
	/// Guards ShowHUD and HideHUD so their work runs once per change, even though Update calls one
	/// of them every frame.
	/// </summary>
	bool _isHUDShowing;

	TooltipDisplay _tooltipDisplay;
	BuildingStatusDisplay _buildingStatusDisplay;
	PathDisplay _pathDisplay;
	InfoPanel _infoPanel;
	SelectableObject _selectedObject;
	TechTreePanel _techTreePanel;
	PopupPanel[] _allPopupPanels;
	/// <summary>
	/// Only one popup is tracked; while it is non-null, input goes to PopupPanelInput and the HUD
	/// is hidden.
	/// </summary>
	PopupPanel _currentVisiblePopupPanel;
	ToolbarDisplay _toolbar;
	ResourceDisplay _resourceDisplay;
	ChoiceDialog _choiceDialog;
	IslandPlacementControls _islandPlacementControls;
	ChildPool<PlacementGuideDisplay> _placementGuideDisplays;
	VisualizationDropdown _visualizationDropdown;
	FloatingTextDisplay _floatingTextDisplay;
	NotificationDisplay _notificationDisplay;
	OverviewPanel _overviewPanel;
	ResearchCompletePanel _reserachCompletePanel;
	SelectedVisualizationDisplay _selectedVisualizationDisplay;
	AdvisorPanel _advisorPanel;
	TutorialPanel _tutorialPanel;

	/// <summary>
	/// Reused every frame as the result list for EventSystem.RaycastAll.
	/// </summary>
	List<RaycastResult> _mouseRaycasts = new List<RaycastResult>();

	public bool IsMouseOverUI { get { return _isMouseOverUI; } }
	public bool IsAnyToolSelected { get { return _selectedTool != null; } }
	public bool IsAnyObjectSelected { get { return _selectedObject != null; } }
	public bool IsShowingPopupPanel { get { return _currentVisiblePopupPanel != null; } }

	public UITool SelectedTool { get { return _selectedTool; } }
	public SelectableObject SelectedObject { get { return _selectedObject; } }
	public IslandDisplay IslandDisplay { get { return _islandDisplay; } }
	public TooltipDisplay TooltipDisplay { get { return _tooltipDisplay; } }
    public PathDisplay PathDisplay { get { return _pathDisplay; } }
	public BuildingStatusDisplay BuildingStatusDisplay { get { return _buildingStatusDisplay; } }
	public TechTreePanel TechTreePanel { get { return _techTreePanel; } }
	public ToolbarDisplay Toolbar { get { return _toolbar; } }
	public ResourceDisplay ResourceDisplay { get { return _resourceDisplay; } }
	public ChoiceDialog ChoiceDialog { get { return _choiceDialog; } }
	public IslandPlacementControls IslandPlacementControls { get { return _islandPlacementControls; } }
	public ChildPool<PlacementGuideDisplay> PlacementGuideDisplays { get { return _placementGuideDisplays; } }
	public VisualizationDropdown VisualizationDropdown { get { return _visualizationDropdown; } }
	public InfoPanel InfoPanel { get { return _infoPanel; } }
	public NotificationDisplay NotificationDisplay { get { return _notificationDisplay; } }
	public OverviewPanel OverviewPanel { get { return _overviewPanel; } }
	public ResearchCompletePanel ResearchCompletePanel { get { return _reserachCompletePanel; } }
	public SelectedVisualizationDisplay SelectedVisualizationDisplay { get { return _selectedVisualizationDisplay; } }
	public AdvisorPanel AdvisorPanel { get { return _advisorPanel; } }
	public TutorialPanel TutorialPanel { get { return _tutorialPanel; } }
	public Canvas Canvas { get { return _canvas; } }

	/// <summary>
	/// Passing true includes inactive children, so components that start disabled in the scene are
	/// still found; Start relies on these references when it sets the initial visibility.
	/// </summary>
	public override void Awake() {
		base.Awake();

		_pathDisplay = GetComponentInChildren<PathDisplay>(true);
		_canvas = GetComponentInChildren<Canvas>(true);
		_islandDisplay = GetComponentInChildren<IslandDisplay>(true);
		_tooltipDisplay = GetComponentInChildren<TooltipDisplay>(true);
		_buildingStatusDisplay = GetComponentInChildren<BuildingStatusDisplay>(true);
		_infoPanel = GetComponentInChildren<InfoPanel>(true);
		_techTreePanel = GetComponentInChildren<TechTreePanel>(true);
		_allPopupPanels = GetComponentsInChildren<PopupPanel>(true);
		_toolbar = GetComponentInChildren<ToolbarDisplay>(true);
		_resourceDisplay = GetComponentInChildren<ResourceDisplay>(true);
		_choiceDialog = GetComponentInChildren<ChoiceDialog>(true);
		_islandPlacementControls = GetComponentInChildren<IslandPlacementControls>(true);
		_visualizationDropdown = GetComponentInChildren<VisualizationDropdown>(true);
		_floatingTextDisplay = GetComponentInChildren<FloatingTextDisplay>(true);
		_notificationDisplay = GetComponentInChildren<NotificationDisplay>(true);
		_overviewPanel = GetComponentInChildren<OverviewPanel>(true);
		_reserachCompletePanel = GetComponentInChildren<ResearchCompletePanel>(true);
		_selectedVisualizationDisplay = GetComponentInChildren<SelectedVisualizationDisplay>(true);
		_advisorPanel = GetComponentInChildren<AdvisorPanel>(true);
		_tutorialPanel = GetComponentInChildren<TutorialPanel>(true);

		_placementGuideDisplays = new ChildPool<PlacementGuideDisplay>(_hudParent, _placementGuideDisplayPrefab);
	}

	/// <summary>
	/// Sets the starting layout: every popup panel and the info panel inactive, the island,
	/// placement and visualization displays hidden, and the canvas and this object active. The HUD
	/// flag starts true, so the first ShowHUD call does nothing.
	/// </summary>
	void Start() {
		for (int i = 0; i < _allPopupPanels.Length; i++) {
			_allPopupPanels[i].gameObject.SetActive(false);
		}
		_infoPanel.gameObject.SetActive(false);
		_islandDisplay.Hide();
		_islandPlacementControls.Hide();
		_selectedVisualizationDisplay.Hide();

		_canvas.gameObject.SetActive(true);
		gameObject.SetActive(true);

		_isHUDShowing = true;

        if (_tileSelector != null) {
            _tileSelector.SetActive(false);
        }
	}

	/// <summary>
	/// Blends in HCL space from the bad colour toward the good colour; 0 gives the bad colour and 1
	/// the good colour.
	/// </summary>
	public Color GetGoodBadColour(float goodnessProportion) {
		return HCLColour.Lerp(_badColour, _goodColour, goodnessProportion).ToRGB();
	}

	public void OnShowPopupPanel(PopupPanel panel) {
		_currentVisiblePopupPanel = panel;
	}

	/// <summary>
	/// Clears the tracked popup whichever panel is passed in, so IsShowingPopupPanel becomes false.
	/// </summary>
	public void OnHidePopupPanel(PopupPanel panel) {
		_currentVisiblePopupPanel = null;
	}

	void ShowHUD() {
		if (!_isHUDShowing) {
			_isHUDShowing = true;

			_hudParent.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Closes the island display and building category, hides the info panel and drops both the
	/// selected object and the selected tool before deactivating the HUD parent, so no selection
	/// remains while the HUD is hidden.
	/// </summary>
	void HideHUD() {
		if (_isHUDShowing) {
			_isHUDShowing = false;

			_islandDisplay.Hide();
			_toolbar.HideBuildingCategory();
			_infoPanel.Hide();
			DeselectObject();
			DeselectTool();

			_hudParent.gameObject.SetActive(false);
		}
	}

	public void ShowFloatingText(string text, Vector3 position) {
		ShowFloatingText(text, Color.white, position);
	}

	public void ShowFloatingText(string text, Color colour, Vector3 position) {
		_floatingTextDisplay.ShowText(text, colour, position);
	}

	/// <summary>
	/// The overloads without a tooltip pass an empty string; the overload taking an action passes
	/// null for the position.
	/// </summary>
	public void ShowNotification(string message, NotificationPriority priority) {
		_notificationDisplay.AddNotification(message, string.Empty, priority);
	}

	public void ShowNotification(string message, NotificationPriority priority, Vector3 position) {
		_notificationDisplay.AddNotification(message, string.Empty, priority, position);
	}

	public void ShowNotification(string message, NotificationPriority priority, string tooltip) {
		_notificationDisplay.AddNotification(message, tooltip, priority);
	}

	public void ShowNotification(string message, NotificationPriority priority, string tooltip, Vector3 position) {
		_notificationDisplay.AddNotification(message, tooltip, priority, position);
	}

	public void ShowNotification(string message, NotificationPriority priority, string tooltip, System.Action action) {
		_notificationDisplay.AddNotification(message, tooltip, priority, null, action);
	}

	/// <summary>
	/// Both tutorial overloads close the island display and building category before showing the
	/// tutorial panel.
	/// </summary>
	public void ShowTutorial(string message, Vector2 highlightSpot) {
		_islandDisplay.Hide();
		_toolbar.HideBuildingCategory();
		_tutorialPanel.Show(message, highlightSpot);
	}

	public void ShowTutorial(string message, Vector2 highlightSpot, Sprite image) {
		_islandDisplay.Hide();
		_toolbar.HideBuildingCategory();
		_tutorialPanel.Show(message, highlightSpot, image);
	}

	public void ShowTutorialPanel() {
		_islandDisplay.Hide();
		_toolbar.HideBuildingCategory();

		// During an active tutorial this opens the page one before the current step index, e.g.
		// step index 3 shows page 2; otherwise it starts at page 0.
		if (GameSession.Instance.IsShowingTutorial) {
			_tutorialPanel.Show(TutorialManager.Instance.TutorialStepIndex - 1);
		} else {
			_tutorialPanel.Show(0);
		}
	}

	void Update() {
		// Runs every frame; the flag checks inside ShowHUD and HideHUD keep the repeated calls
		// cheap.
		if (_currentVisiblePopupPanel != null || MenuManager.Instance.IsMenuShowing) {
			HideHUD();
		} else {
			ShowHUD();
		}
		
		PointerEventData ped = new PointerEventData(EventSystem.current);
		ped.position = Mouse.Position;
		EventSystem.current.RaycastAll(ped, _mouseRaycasts);
		
		// The mouse counts as over UI only when a hit is on the UI layer and is neither the
		// tooltip object nor a building status icon. Hovering those two still lets clicks reach
		// the tiles.
		_isMouseOverUI = false;
		
		for (int i = 0; i < _mouseRaycasts.Count; i++) {
			if (_mouseRaycasts[i].gameObject.layer == LayerMask.NameToLayer("UI")) {
				if (_mouseRaycasts[i].gameObject != _tooltipDisplay.gameObject) {
					if (_mouseRaycasts[i].gameObject.GetComponent<BuildingStatusIconDisplay>() == null) {
						_isMouseOverUI = true;
						break;
					}
				}
			}
		}

		// U toggles the whole canvas on and off, separately from the HUD state.
		if (Keyboard.GetKeyDown(KeyCode.U)) {
			_canvas.gameObject.SetActive(!_canvas.gameObject.activeSelf);
		}

		// Exactly one input handler runs per frame. The menu takes priority over a popup panel,
		// and a popup panel over the world.
		if (MenuManager.Instance.IsMenuShowing) {
			MenuInput();
		} else if (IsShowingPopupPanel) {
			PopupPanelInput();
		} else {
			WorldInput();
		}
	}

	void MenuInput() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			MenuManager.Instance.HideMenu();
		}
	}

	void WorldInput() {
		if (Keyboard.GetKeyDown(KeyCode.T)) {
			_techTreePanel.Show();
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			MenuManager.Instance.ShowMenu(MenuType.PauseMenu);
		}

		// A left-click selects only when no tool is active and the pointer is not over blocking
		// UI. A tile with a building selects the building's SelectableObject; any other tile
		// selects its own.
		if (!IsAnyToolSelected && !_isMouseOverUI && Mouse.GetButtonDown(Mouse.Button.Left)) {
			if (TileManager.Instance.IsMouseOverTile) {
				if (TileManager.Instance.MouseTile.HasBuilding) {
					SelectObject(TileManager.Instance.MouseTile.Building.GetComponent<SelectableObject>());
				} else {
					SelectObject(TileManager.Instance.MouseTile.GetComponent<SelectableObject>());
				}
			}
		}

		// A right-click closes the visualization dropdown and then cancels in steps. An active
		// tool is dropped first; only when no tool is active does it clear the selection and close
		// the island display and building category.
		if (Mouse.GetButtonDown(Mouse.Button.Right)) {
			_visualizationDropdown.Close();

			if (_selectedTool != null) {
				DeselectTool();
			} else {
				DeselectObject();
				_islandDisplay.Hide();
				_toolbar.HideBuildingCategory();
			}
		}
	}

	void PopupPanelInput() {
		if (Keyboard.GetKeyDown(KeyCode.T) && _techTreePanel.IsShowing) {
			_techTreePanel.Hide();
		}

		// The choice dialog ignores both right-click and Escape, so these inputs never dismiss it.
		if (Mouse.GetButtonDown(Mouse.Button.Right) && _currentVisiblePopupPanel != _choiceDialog) {
			_currentVisiblePopupPanel.Hide();
		}

		if (Input.GetKeyDown(KeyCode.Escape) && _currentVisiblePopupPanel != _choiceDialog) {
			_currentVisiblePopupPanel.Hide();
		}
	}

	/// <summary>
	/// Selecting the object that is already selected does nothing, and passing null clears the
	/// current selection without selecting anything else. The tile selector is moved to the new
	/// object's position before it is shown, and OnSelected runs after the field is set.
	/// </summary>
	public void SelectObject(SelectableObject newSelectedObject) {
		if (_selectedObject != newSelectedObject) {
			if (_selectedObject != null) {
				DeselectObject();
			}

            if (newSelectedObject != null) {
                if (_tileSelector != null) {
                    _tileSelector.transform.position = newSelectedObject.transform.position;
					_tileSelector.SetActive(true);
                }
                _infoPanel.Show(newSelectedObject);
                _selectedObject = newSelectedObject;
                _selectedObject.OnSelected();
			}
		}
	}

	public void DeselectObject() {
		if (_selectedObject != null) {
            if (_tileSelector != null) {
                _tileSelector.SetActive(false);
            }
			_infoPanel.Hide();
			_selectedObject.OnDeselected();
			_selectedObject = null;
		}
	}

	/// <summary>
	/// Works as a toggle: choosing the active tool again deselects it. Choosing a different tool
	/// deselects the old one first, so its OnDeselected runs before the new tool's OnSelected.
	/// </summary>
	public void SelectTool(UITool tool) {
		if (_selectedTool == null) {
			_selectedTool = tool;
			_selectedTool.OnSelected();
		} else if (_selectedTool == tool) {
			DeselectTool();
		} else {
			DeselectTool();
			_selectedTool = tool;
			_selectedTool.OnSelected();
		}
	}

	/// <summary>
	/// Hides the info panel as well as releasing the tool.
	/// </summary>
	public void DeselectTool() {
		if (_selectedTool != null) {
			_infoPanel.Hide();
			_selectedTool.OnDeselected();
			_selectedTool = null;
		}
	}

	public void ShowHUDElement(HUDElement element) {
		_HUDElements[(int) element].SetActive(true);
	}

	public void ShowHUDElement(BuildingCategory element) {
		Toolbar.ShowBuildingCategoryButton(element);
	}

	public void HideHUDElement(HUDElement element) {
        _HUDElements[(int) element].SetActive(false);
    }

	public void HideHUDElement(BuildingCategory element) {
        Toolbar.HideBuildingCategoryButton(element);
    }

	/// <summary>
	/// Only IslandTools is forwarded to the toolbar; every other HUD element is ignored.
	/// </summary>
	public void SetButtonPulsing(HUDElement element) {
		if (element != HUDElement.IslandTools) return;
		Toolbar.SetPulsingButton(element);
	}

	public void SetButtonPulsing(BuildingCategory element) {
		Toolbar.SetPulsingBuildingCategoryButton(element);
	}

	public void PlayButtonClick() {
		Sound.Play(GameSound.ButtonPress);
	}

	public void PlayBuildMenuClick() {
		Sound.Play(GameSound.BuildButtonPress);
	}
}
