/*
 * Builds the in-game UI under one UIManager object. Its Canvas holds the HUD, the notification and
 * tooltip displays, a testing panel, the popups and the tutorial panel, and each part is made with
 * Make and wired through Set. As HUD pieces are made, they are stored in hudElements at their
 * HUDElement index, and the filled array goes to UIManager at the end along with the tile selector
 * and two colours. VisualizationManager then gets one overlay material per service colour. The
 * popups are built before the second advisor button because that button's listener looks up the
 * AdvisorPanel under the canvas. The tutorial container is switched off only after it is fully
 * wired.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// UIManager with VisualizationManager, and its Canvas: HUD, tooltip, popups and the tutorial panel.
public static class GameUiContent
{
	/// <summary>
	/// Entry i is cast to Service, so colour i belongs to the service with value i, and the array's
	/// four entries set how many service overlays are made.
	/// </summary>
	private static readonly Color[] ServiceColours = { new Color(0.3f, 0.6f, 1f), new Color(0.6f, 0.4f, 0.2f), new Color(0.6f, 0.9f, 1f), new Color(1f, 0.9f, 0.3f) };

	public static void Build()
	{
		GameObject ui = Make.GameObject("UIManager", null, typeof(UIManager), typeof(VisualizationManager));
		Make.GameObject("PathDisplay", ui.transform, typeof(PathDisplay)).Get<PathDisplay>().Set("_pathSegmentPrefab", Prefabs.PathSegment);
		// The tile selector is a sprite renderer on the TileTop layer; it is created under the UI
		// object and handed to UIManager at the end.
		SpriteRenderer selector = Make.Renderer("TileSelector", ui.transform, Layer.TileTop, "Tile Selector");
		Transform canvas = Make.Ui("Canvas", ui.transform, typeof(Canvas)).transform;
		((RectTransform)canvas).sizeDelta = new Vector2(Screen.width, Screen.height);
		canvas.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
		Transform hud = Make.Ui("HUD", canvas).transform;
		// There is one slot per HUDElement value, filled by casting the value to int. A value that
		// no line below assigns keeps a null slot.
		GameObject[] hudElements = new GameObject[Enum.GetValues(typeof(HUDElement)).Length];

		Transform toolbar = Make.Ui("Toolbar", hud, typeof(ToolbarDisplay)).transform;
		foreach (BuildingCategory category in Enum.GetValues(typeof(BuildingCategory)))
		{
			// Each category button is named "<category>Button" and labelled with the category
			// name, and the script player's Find can match either one.
			Make.Button(category + "Button", toolbar, category.ToString(), typeof(BuildingCategoryButton), typeof(Tooltip)).Get<BuildingCategoryButton>().Set("_category", category);
		}
		GameObject road = Make.Button("RoadTool", toolbar, "Road", typeof(BuildTool), typeof(BuildToolSelectableObject), typeof(Description), typeof(Tooltip));
		road.Get<BuildTool>().Set("_buildingPreviewPrefab", Prefabs.BuildingPreviewPrefab, "_iconImage", Make.Image("Icon", road.transform));
		// Get<SelectableObject> here finds the BuildToolSelectableObject component, the only
		// selectable component added to the road button.
		road.Get<SelectableObject>().Set("_applicableTabs", Prefabs.Tabs(false));
		GameObject destroy = Make.Button("DestroyTool", toolbar, "Destroy", typeof(DestroyTool), typeof(SelectableObject), typeof(Description), typeof(Tooltip));
		destroy.Get<Description>().Set("_text", "Destroys a building and refunds half of its cost. The Collegium and Zardims cannot be destroyed.");
		destroy.Get<Tooltip>().Set("_text", "Destroy buildings");
		// EnumMask.Create(InfoPanelTabType.Info) limits the destroy tool to the Info tab.
		destroy.Get<SelectableObject>().Set("_icon", Make.Sprite("Destroy"), "_applicableTabs", EnumMask.Create(InfoPanelTabType.Info));
		hudElements[(int)HUDElement.IslandTools] = Make.Button("IslandDisplayButton", toolbar, "Islands", typeof(IslandDisplayButton), typeof(Tooltip));
		// ToolbarDisplay gets the category prefab, a new empty Categories container and the road
		// tool itself.
		toolbar.GetComponent<ToolbarDisplay>().Set("_buildingCategoryPrefab", Prefabs.BuildingCategoryPrefab, "_buildingCategoryParent", Make.Ui("Categories", toolbar), "_roadTool", road);
		hudElements[(int)HUDElement.RoadTool] = road;
		hudElements[(int)HUDElement.DestroyTool] = destroy;

		GameObject resources = Make.Ui("ResourceDisplay", hud, typeof(ResourceDisplay));
		Image matterIcon = Make.Image("MatterIcon", resources.transform);
		GameObject workers = Make.Ui("WorkerDisplay", resources.transform);
		// Both labels start with empty text. The worker label sits inside WorkerDisplay, which is
		// also passed as _workerDisplay, and the matter tooltip is added to the icon object.
		resources.Get<ResourceDisplay>().Set("_matterText", Make.Label("MatterText", resources.transform, ""), "_workerText", Make.Label("WorkerText", workers.transform, ""),
			"_matterIcon", matterIcon, "_matterTooltip", matterIcon.gameObject.AddComponent<Tooltip>(), "_workerDisplay", workers);
		hudElements[(int)HUDElement.Resources] = resources;
		// This HUD button is built with onPanel false; the tech tree popup's CurrentResearchButton
		// comes from the same helper with true.
		hudElements[(int)HUDElement.TechTree] = AddTechTreeButton("TechTreeButton", hud, false);

		GameObject speeds = Make.Ui("SpeedControls", hud);
		foreach (GameSpeed speed in Enum.GetValues(typeof(GameSpeed)))
		{
			// One button is made for each GameSpeed, named "<speed>SpeedButton" and carrying that
			// speed in _gameSpeed.
			Make.Button(speed + "SpeedButton", speeds.transform, speed.ToString(), typeof(SetGameSpeedButton)).Get<SetGameSpeedButton>().Set("_gameSpeed", speed);
		}
		hudElements[(int)HUDElement.SpeedControls] = speeds;
		GameObject monoliths = Make.Button("MonolithDisplayButton", hud, "", typeof(MonolithDisplayButton), typeof(Tooltip));
		// The monolith button is made with an empty label, and that label's Text, found with
		// GetComponentInChildren, becomes _numMonolithsText.
		monoliths.Get<MonolithDisplayButton>().Set("_fillImage", Make.Image("Fill", monoliths.transform), "_numMonolithsText", monoliths.GetComponentInChildren<Text>());
		hudElements[(int)HUDElement.MonolithDisplay] = monoliths;
		hudElements[(int)HUDElement.Overview] = Make.Button("OverviewButton", hud, "Overview", typeof(OpenOverviewPanelButton));
		// The Advisor group holds the Help button now, and a second "Advisor" button is added to
		// it after the popups exist.
		GameObject advisor = Make.Ui("Advisor", hud);
		Make.Button("AdvisorButton", advisor.transform, "Help", typeof(OpenAdvisorPanelButton));
		hudElements[(int)HUDElement.Advisor] = advisor;
		GameObject visualizations = Make.Ui("Visualizations", hud);
		Make.Ui("VisualizationDropdown", visualizations.transform, typeof(Dropdown), typeof(VisualizationDropdown));
		GameObject selected = Make.Ui("SelectedVisualizationDisplay", visualizations.transform, typeof(SelectedVisualizationDisplay));
		selected.Get<SelectedVisualizationDisplay>().Set("_nameText", Make.Label("Name", selected.transform, ""));
		hudElements[(int)HUDElement.Visualizations] = visualizations;
		hudElements[(int)HUDElement.InfoPanel] = AddInfoPanel(hud);
		AddIslandDisplay(hud);

		// Outside the HUD: a notification raised while a popup hides the HUD (e.g. "Research Complete") shows and times out
		GameObject notifications = Make.Ui("NotificationDisplay", canvas, typeof(NotificationDisplay));
		((RectTransform)notifications.transform).sizeDelta = new Vector2(300f, 400f);
		notifications.Get<NotificationDisplay>().Set("_notificationPrefab", Prefabs.NotificationPrefab);
		// Status icons get a radius range of 20 to 50 and a minimum camera size of 1.
		Make.Ui("BuildingStatusDisplay", hud, typeof(BuildingStatusDisplay)).Get<BuildingStatusDisplay>().Set("_iconRadiusRange", new FloatRange(20f, 50f), "_minCameraSize", 1f, "_statusIconPrefab", Prefabs.StatusIcon);
		Make.Ui("FloatingTextDisplay", hud, typeof(FloatingTextDisplay)).Get<FloatingTextDisplay>().Set("_floatingTextPrefab", Prefabs.FloatingText);

		// The tooltip display sits on the canvas, outside the HUD, and its container holds a
		// single empty label.
		GameObject tooltip = Make.Ui("TooltipDisplay", canvas, typeof(TooltipDisplay));
		GameObject container = Make.Ui("TooltipContainer", tooltip.transform);
		Make.Label("TooltipText", container.transform, "");
		tooltip.Get<TooltipDisplay>().Set("_containerObject", container);
		AddTestingPanel(canvas);

		// This has to run before the next line: that line searches the canvas for the
		// AdvisorPanel, passing true so that an inactive panel is found as well.
		AddPopups(Make.Ui("Popups", canvas).transform);
		// The scene's click list joins the advisor button to AdvisorPanel.Show, which no script calls.
		Make.Button("AdvisorPanelButton", advisor.transform, "Advisor").Get<Button>().onClick.AddListener(canvas.GetComponentInChildren<AdvisorPanel>(true).Show);
		AddTutorialPanel(canvas);

		// Every HUD slot set above reaches UIManager in one array; green and red are converted to
		// HCLColour for the good and bad colours.
		ui.Get<UIManager>().Set("_hudParent", hud, "_placementGuideDisplayPrefab", Prefabs.PlacementGuide, "_tileSelector", selector,
			"_goodColour", new HCLColour(Color.green), "_badColour", new HCLColour(Color.red), "_HUDElements", hudElements);
		// Each call creates a new Overlay material and sets its _fillColour, so no two overlays
		// share a material.
		Func<Color, Material> overlay = colour =>
		{
			Material material = new Material(Shader.Find("Overlay"));
			material.SetColor("_fillColour", colour);
			return material;
		};
		// The construction radius overlay is white. The service overlays are one per
		// ServiceColours entry, each named after the matching Service value.
		ui.Get<VisualizationManager>().Set("_constructionRadiusMaterial", overlay(Color.white), "_serviceOverlays",
			Make.Each(ServiceColours.Length, i => new Overlay().Set("_name", ((Service)i).ToString(), "_material", overlay(ServiceColours[i]))));
	}

	private static GameObject AddTechTreeButton(string name, Transform parent, bool onPanel)
	{
		// The button gets its own Fill and Icon images as children, and _isOnTechTreePanel tells
		// its TechTreeDisplay where it sits.
		GameObject button = Make.Button(name, parent, "Tech Tree", typeof(TechTreeDisplay), typeof(Tooltip));
		button.Get<TechTreeDisplay>().Set("_isOnTechTreePanel", onPanel, "_fillImage", Make.Image("Fill", button.transform), "_iconImage", Make.Image("Icon", button.transform));
		return button;
	}

	private static GameObject AddInfoPanel(Transform hud)
	{
		GameObject panel = Make.Ui("InfoPanel", hud, typeof(InfoPanel));
		Text name = Make.Label("Name", panel.transform, "");
		Image icon = Make.Image("Icon", panel.transform);
		Text description = Make.Label("Description", panel.transform, "");
		// One tab button is made per InfoPanelTabType, labelled with the tab name.
		foreach (InfoPanelTabType tab in Enum.GetValues(typeof(InfoPanelTabType)))
		{
			Make.Button(tab + "TabButton", panel.transform, tab.ToString(), typeof(InfoPanelTabButton));
		}
		// The pages follow enum name order, and the lines below use fixed positions: page 0 gets
		// the capability section, page 1 the stats and page 2 the Zardim section. The enum
		// therefore needs at least three members.
		GameObject[] pages = Array.ConvertAll(Enum.GetNames(typeof(InfoPanelTabType)), tab => Make.Ui(tab + "Page", panel.transform));
		AddCapabilitySection(pages[0].transform);
		GameObject zardim = Make.Ui("ZardimSection", pages[2].transform, typeof(InfoPanelZardimSection));
		GameObject active = Make.Ui("Activated", zardim.transform);
		Make.Label("Text", active.transform, "Activated");
		GameObject inactive = Make.Ui("NotActivated", zardim.transform);
		// There is one bonus label per MonolithBonusLevel name, and the Activate button sits
		// inside the NotActivated object, so it shows only with that object.
		zardim.Get<InfoPanelZardimSection>().Set("_bonusText", Make.Label("Bonus", zardim.transform, ""),
			"_bonusNumbers", Array.ConvertAll(Enum.GetNames(typeof(MonolithBonusLevel)), level => Make.Label(level + "Bonus", zardim.transform, "")),
			"_bonusLockText", Make.Label("LockedBonus", zardim.transform, ""), "_activeDisplay", active, "_inactiveDisplay", inactive,
			"_button", Make.Button("ActivateZardimButton", inactive.transform, "Activate", typeof(ActivateMonolithButton)));
		panel.Get<InfoPanel>().Set("_nameText", name, "_iconImage", icon, "_descriptionText", description, "_tabPages", pages,
			"_statPrefab", Prefabs.StatText, "_statParent", pages[1].transform);
		return panel;
	}

	private static void AddCapabilitySection(Transform parent)
	{
		// The info panel and the tech tree popup both get a capability section from this helper.
		Make.Ui("Capabilities", parent, typeof(InfoPanelCapabilitySection)).Get<InfoPanelCapabilitySection>().Set("_capabilityPrefab", Prefabs.CapabilityRow);
	}

	private static void AddIslandDisplay(Transform hud)
	{
		GameObject display = Make.Ui("IslandDisplay", hud, typeof(IslandDisplay));
		Image progress = Make.Image("ScoutingProgress", display.transform);
		// The island tools go into a new Islands container, and the scouting progress image is
		// made before it is passed in.
		display.Get<IslandDisplay>().Set("_islandToolPrefab", Prefabs.IslandToolPrefab, "_islandToolParent", Make.Ui("Islands", display.transform),
			"_poolText", Make.Label("Pool", display.transform, ""), "_scoutingText", Make.Label("Scouting", display.transform, ""), "_scoutingProgressImage", progress);
		Make.Button("QuickScoutButton", display.transform, "Quick Scouting", typeof(QuickScoutButton));
		Make.Button("SingleTileScoutButton", display.transform, "Scout a Tile", typeof(SingleTileScoutButton));
		Make.Button("MonolithScoutButton", display.transform, "Scout a Zardim", typeof(MonolithScoutButton));
		GameObject pause = Make.Button("SpecialScoutingPauseButton", display.transform, "", typeof(SpecialScoutingPauseButton));
		// _myImage is the pause button's own Image component, next to the two sprites it switches
		// between.
		pause.Get<SpecialScoutingPauseButton>().Set("_playSprite", Make.Sprite("Play"), "_pauseSprite", Make.Sprite("Pause"), "_myImage", pause.Get<Image>());
		// The placement controls are a direct HUD child, not part of the island display.
		GameObject controls = Make.Ui("IslandPlacementControls", hud, typeof(IslandPlacementControls));
		controls.Get<IslandPlacementControls>().Set("_rotateLeftButton", Make.Button("RotateLeftButton", controls.transform, "Rotate Left"),
			"_rotateRightButton", Make.Button("RotateRightButton", controls.transform, "Rotate Right"));
	}

	/// <summary>
	/// Every popup made here gets its own Close button with HidePopupPanelButton.
	/// </summary>
	private static Transform AddPopup(Transform parent, string name, Type type)
	{
		Transform panel = Make.Ui(name, parent, type).transform;
		Make.Button("CloseButton", panel, "Close", typeof(HidePopupPanelButton));
		return panel;
	}

	private static void AddPopups(Transform popups)
	{
		Transform tree = AddPopup(popups, "TechTreePanel", typeof(TechTreePanel));
		// The scroll content is nested in a ScrollView under the panel and sized 600 by 800.
		RectTransform content = (RectTransform)Make.Ui("Content", Make.Ui("ScrollView", tree).transform).transform;
		content.sizeDelta = new Vector2(600f, 800f);
		GameObject rate = Make.Ui("ResearchRate", tree, typeof(Tooltip));
		// The panel gets a scale factor of 120. Dependency lines and the anchor go under the
		// scroll content; the research rate label and its tooltip object go in ResearchRate.
		tree.GetComponent<TechTreePanel>().Set("_scaleFactor", 120f, "_technologyButtonPrefab", Prefabs.TechnologyButtonPrefab, "_scrollViewContentTransform", content,
			"_dependencyLineParent", Make.Ui("Lines", content), "_researchRateText", Make.Label("Text", rate.transform, ""), "_researchRateTooltip", rate,
			"_technologyDescriptionNameText", Make.Label("TechnologyName", tree, ""), "_scrollViewContentAnchor", Make.Ui("Anchor", content), "_descriptionText", Make.Label("TechnologyDescription", tree, ""));
		AddCapabilitySection(tree);
		foreach (TechnologyType type in Enum.GetValues(typeof(TechnologyType)))
		{
			// One key item is made per TechnologyType, each given the same
			// HostData.TechTypeColours array.
			GameObject key = Make.Ui(type + "Key", tree, typeof(TechTreeKeyItem));
			key.Get<TechTreeKeyItem>().Set("_techType", type, "_typeName", Make.Label("Name", key.transform, ""), "_colorImage", Make.Image("Colour", key.transform),
				"_typeIconImage", Make.Image("Icon", key.transform), "_techColors", HostData.TechTypeColours);
		}
		AddTechTreeButton("CurrentResearchButton", tree, true);

		Transform overview = AddPopup(popups, "OverviewPanel", typeof(OverviewPanel));
		Transform workersTab = Make.Ui("WorkersTab", overview, typeof(OverviewPanelTab), typeof(WorkerOverviewPanelTab)).transform;
		foreach (string field in new[] { "_totalWorkerText", "_workersWaitingForJobsText", "_workersWaitingForFruiText", "_WorkersFetchingCommoditiesText",
			"_workersDeliveringCommoditiesText", "_workersReturningHomeText", "_averageJobDistanceText", "_averageDowntimeText", "_workerDemandText" })
		{
			// The label name is the field name with its underscore dropped, its first letter
			// capitalised and "Text" removed. For example, "_totalWorkerText" becomes "T" +
			// "otalWorker", giving "TotalWorker".
			workersTab.GetComponent<WorkerOverviewPanelTab>().Set(field, Make.Label(char.ToUpper(field[1]) + field.Substring(2).Replace("Text", ""), workersTab, ""));
		}
		Transform commoditiesTab = Make.Ui("CommoditiesTab", overview, typeof(OverviewPanelTab), typeof(CommoditiesOverviewPanelTab)).transform;
		commoditiesTab.GetComponent<CommoditiesOverviewPanelTab>().Set("_columnPrefab", Prefabs.OverviewColumn, "_columnParent", Make.Ui("Columns", commoditiesTab));
		// The tabs array lists the workers tab first and the commodities tab second.
		overview.GetComponent<OverviewPanel>().Set("_tabButtonPrefab", Prefabs.OverviewTabButton, "_tabButtonParent", Make.Ui("TabButtons", overview),
			"_tabs", new[] { workersTab, commoditiesTab });

		Transform research = AddPopup(popups, "ResearchCompletePanel", typeof(ResearchCompletePanel));
		research.GetComponent<ResearchCompletePanel>().Set("_researchIcon", Make.Image("Icon", research), "_researchName", Make.Label("Name", research, ""),
			"_researchDescription", Make.Label("Description", research, ""));
		// Besides Close, this popup has a button that opens the tech tree.
		Make.Button("OpenTechTreeButton", research, "Tech Tree", typeof(ResearchCompleteButton));

		Transform advisor = AddPopup(popups, "AdvisorPanel", typeof(AdvisorPanel));
		Transform zardims = Make.Ui("Zardims", advisor).transform;
		// The stability bar is a Slider with its own Fill image and Time label.
		GameObject bar = Make.Ui("StabilityBar", zardims, typeof(Slider), typeof(MonolithStabilityBar));
		bar.Get<MonolithStabilityBar>().Set("_fillImage", Make.Image("Fill", bar.transform), "_timeText", Make.Label("Time", bar.transform, ""));
		advisor.GetComponent<AdvisorPanel>().Set("_adviceText", Make.Label("Advice", advisor, ""), "_crumbleTimerText", Make.Label("CrumbleTimer", zardims, ""),
			"_connectedMonolithsText", Make.Label("ActivatedZardims", zardims, ""), "_monolithParent", zardims);

		// The choice dialog is not built with AddPopup: its single close button starts unlabelled,
		// and that button's Text becomes _buttonText.
		GameObject dialog = Make.Ui("ChoiceDialog", popups, typeof(ChoiceDialog));
		dialog.Get<ChoiceDialog>().Set("_messageText", Make.Label("Message", dialog.transform, ""),
			"_buttonText", Make.Button("CloseButton", dialog.transform, "", typeof(HidePopupPanelButton)).GetComponentInChildren<Text>());
	}

	// The scene's end-edit lists join the two fields to the panel's setters.
	private static void AddTestingPanel(Transform canvas)
	{
		TestingPanel panel = Make.Ui("TestingPanel", canvas, typeof(TestingPanel)).Get<TestingPanel>();
		InputField zoom = Make.Ui("ZoomInput", panel.transform, typeof(InputField)).Get<InputField>();
		InputField parallax = Make.Ui("ParallaxInput", panel.transform, typeof(InputField)).Get<InputField>();
		panel.Set("_zoomInput", zoom, "_paralaxInput", parallax);
		// The listeners drop the entered text and call the parameterless setters.
		zoom.onEndEdit.AddListener(text => panel.setZoomFactor());
		parallax.onEndEdit.AddListener(text => panel.setParalaxFactor());
	}

	private static void AddTutorialPanel(Transform canvas)
	{
		// The highlight image is a sibling of the panel under the container, not a child of it.
		GameObject container = Make.Ui("TutorialContainer", canvas);
		GameObject panel = Make.Ui("TutorialPanel", container.transform, typeof(TutorialPanel));
		Make.Button("CloseTutorialButton", panel.transform, "Continue", typeof(HideTutorialPanelButton));
		panel.Get<TutorialPanel>().Set("_hightlightImage", Make.Ui("Highlight", container.transform, typeof(Image)).transform, "_tutorialText", Make.Label("TutorialText", panel.transform, ""),
			"_tutImage", Make.Image("Image", panel.transform), "_defaultSprite", Make.Sprite("Advisor"),
			"_prevButton", Make.Button("PreviousPageButton", panel.transform, "Previous", typeof(TutorialPageButton)),
			"_nextButton", Make.Button("NextPageButton", panel.transform, "Next", typeof(TutorialPageButton)));
		// The container is switched off only after every child is created and wired, so the
		// tutorial starts hidden.
		container.SetActive(false);
	}
}
