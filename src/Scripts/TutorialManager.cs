/*
 * Runs the step-by-step tutorial and, separately, a one-line advice lookup. Each frame, Update
 * checks the current milestone's trigger. Once the trigger holds, it waits _timeBetweenMessages
 * seconds and then asks TutorialStepsManager to show that step. The UI reports the panel appearing
 * through OnShowTutorialPanel and its dismissal through OnHideTutorialPanel, which runs the step's
 * side effects and moves the index on. _tutorialStepIndex, _isTutorialShowing and _waitingOnTimer
 * together drive this cycle, which stops once _skippingTutorial is true.
 */
using UnityEngine;

/// <summary>
/// Declaration order sets each milestone's integer, which is both the value held in
/// _tutorialStepIndex and the index into the steps list, so inserting or reordering values changes
/// which step data each milestone uses.
/// </summary>
public enum TutorialMilestone : int
{
	WelcomeMsg = 0,
    IslandFoundMsg,
    EarlyIslandsMsg,
    MatterDetailsMsg,
    EnableDustTree,
    RoadDetailsMsg,

    InfoPanelDetailsMsg,
    CommoditiyDetailsMsg,
    ScoutingDetailsMsg,
    HousingDetailsPreMsg,
    HousingDetailsMsg,
    SpeedControlDetailsMsg,
    SpeedCautionMsg,
    ScienceDetailsPreMsg,
    ScienceDetailsMsg,
    ResearchDetailsMsg,
    TechTreeDetailsMsg,
    MonolithDetailsMsg,
    MonolithConnectedMsg,
    MonolithBonusMsg,
    MonolithResearchMsg,
}

/// <summary>
/// Each value indexes _adviceText, so the serialized array needs one entry per value in this order.
/// </summary>
public enum AdviceMilestone
{
	ConnectMonolithUrgent,
	PlaceStartingIslands,
	BuildDustTree,
	BuildAlchemist,
	SandboxMode,
	ConnectMonolith,
	ResearchMonolithScouting,
	KeepGoing,
	YouWin,
}

public class TutorialManager : SingletonBehaviour<TutorialManager> {
	
	[SerializeField]
	private float _timeBetweenMessages = 3f;

	[SerializeField, EnumIndexed(typeof(AdviceMilestone)), TextArea]
	private string[] _adviceText;
	[SerializeField, TextArea]
	private string _scienceExplanationText;

    /// <summary>
    /// Saved index of the next milestone to show; it only grows, by one per dismissed panel or
    /// debug advance.
    /// </summary>
    [SaveField]
    private int _tutorialStepIndex = 0;

    /// <summary>
    /// Set while a panel is on screen so Update does not start another countdown; it is not saved.
    /// </summary>
    private bool _isTutorialShowing = false;

	private Duration _tutTimer;
	/// <summary>
	/// True from the moment the current milestone's trigger passes until the timer fires; while
	/// set, the trigger is not re-checked.
	/// </summary>
	private bool _waitingOnTimer = false;

    [SaveField]
    private bool _skippingTutorial = false;

    TutorialStepsManager _tutSteps;

    /// <summary>
    /// Buildings made available only when the tutorial is not shown, so players who skip it still
    /// get them.
    /// </summary>
    [SerializeField]
    GameObject[] _UnlockedWhenSkipping;

    /// <summary>
    /// Gets the current index of the tutorial step we are on, corresponding to the TutorialMilestones enum
    /// </summary>
    public int TutorialStepIndex { get { return _tutorialStepIndex; } }

	public TutorialMilestone TutorialMilestone { get { return (TutorialMilestone)_tutorialStepIndex; } }

    /// <summary>
    /// Gets the number of steps in the tutorial
    /// </summary>
    public int TutorialStepsCount { get { return _tutSteps.TutorialStepsCount; } }

    void Start()
	{	
		// _tutSteps is read from the same GameObject here, so TutorialStepsCount and the step
		// lookups fail if used before Start.
		_tutSteps = GetComponent<TutorialStepsManager>();

		// Skipping is the default and is cleared only when the session shows the tutorial, which
		// also hides the whole HUD so steps can reveal it piece by piece.
		_skippingTutorial = true;

		if (GameSession.Instance.IsShowingTutorial)
		{
			HideAllHUD();
			_skippingTutorial = false;

			// The timer is created only in tutorial sessions, and Update reaches it only when not
			// skipping.
			_tutTimer = new Duration(_timeBetweenMessages, false);
		}

        if (_skippingTutorial)
        {
            for (int i = 0; i < _UnlockedWhenSkipping.Length; i++)
            {
                BuildingManager.Instance.AddAvailableBuilding(_UnlockedWhenSkipping[i]);
            }
        }
	}

    /// <summary>
    /// Reapplies the unlocks of every completed step without showing their panels, from index 0 up
    /// to but not including the current index; for example, an index of 3 replays steps 0, 1 and 2.
    /// Clearing _waitingOnTimer makes Update re-check the current milestone and start a fresh
    /// countdown.
    /// </summary>
    public void RestoreTutorialPoint()
    {
        UIManager.Instance.HideHUDElement(HUDElement.InfoPanel);
        _waitingOnTimer = false;

        for (int i = 0; i < _tutorialStepIndex; ++i)
			_tutSteps.TutorialStepUnlock((TutorialMilestone) i);
    }

    /// <summary>
    /// Walks each enum's integer range from zero, so it relies on both enums having consecutive
    /// values.
    /// </summary>
    private void HideAllHUD()
    {
        for(int i = 0; i < EnumUtils.GetCount<BuildingCategory>(); i++)
            UIManager.Instance.HideHUDElement((BuildingCategory)i);

		for(int i = 0; i < EnumUtils.GetCount<HUDElement>(); i++)
			UIManager.Instance.HideHUDElement((HUDElement)i);
    }

	public string GetApplicableAdviceText()
	{
		return _adviceText[(int)GetApplicableAdvice()];
	}

	//This function returns an appropriate piece of advice to show to the player for
	//their ease of note.  It is completely separate from the tutorial system since it's
	//more likely to confuse people than help them, and given it is somewhat a gimmick it
	//is much safer to keep completely separate (especially since using the tutorial system
	//would imply ordering, eg we know scout tutorial has been read so it's not likely to help 
	//them that time.)
	private AdviceMilestone GetApplicableAdvice()
	{
		// The checks run in priority order and the first match wins. For example, stability below
		// 20% returns the urgent monolith advice even when no island is placed. Sandbox players
		// still see the island, dust tree and alchemist advice before SandboxMode.
		if(SingletonBehaviour<MonolithManager>.Instance.StabilityProportionRemaining < 0.2f)
			return AdviceMilestone.ConnectMonolithUrgent;
		if(SingletonBehaviour<ScoutManager>.Instance.NumIslandsPlaced < 1)
			return AdviceMilestone.PlaceStartingIslands;
		if(SingletonBehaviour<BuildingManager>.Instance.GetBuildings<DustTree>().Length < 1)
			return AdviceMilestone.BuildDustTree;
		if(SingletonBehaviour<TechManager>.Instance.NumScienceBuildings < 1)
			return AdviceMilestone.BuildAlchemist;
		if(AutoSingletonBehaviour<GameSession>.Instance.IsSandbox)
			return AdviceMilestone.SandboxMode;
		if(SingletonBehaviour<MonolithManager>.Instance.NumMonolithsActivated < 1)
			return AdviceMilestone.ConnectMonolith;
		if(!SingletonBehaviour<Player>.Instance.IsAbilityUnlocked(Ability.MonolithScouting))
			return AdviceMilestone.ResearchMonolithScouting;
		if(!SingletonBehaviour<MonolithManager>.Instance.MonolithGoalReached)
			return AdviceMilestone.KeepGoing;
		return AdviceMilestone.YouWin;
	}

    /// <summary>
    /// Unconditional cases show as soon as the previous panel is dismissed and the delay passes.
    /// Any value without a case, including an index past the last milestone, falls through to
    /// false.
    /// </summary>
    private bool ShouldTutorialShow(TutorialMilestone milestone)
    {
        switch (milestone)
        {

            case TutorialMilestone.WelcomeMsg:
                return true;

            case TutorialMilestone.IslandFoundMsg:
                return true;

            case TutorialMilestone.EarlyIslandsMsg:
                if (SingletonBehaviour<ScoutManager>.Instance.NumIslandsPlaced >= 1)
                    return true;
                break;

            case TutorialMilestone.MatterDetailsMsg:
                return true;

            case TutorialMilestone.EnableDustTree:
                return true;

            case TutorialMilestone.RoadDetailsMsg:
                if (SingletonBehaviour<BuildingManager>.Instance.GetBuildings<DustTree>().Length >= 1)
                {
                    return true;
                }
                break;

            case TutorialMilestone.InfoPanelDetailsMsg:
                // Only the first dust tree in the list is checked for a connection, so a later
                // connected tree does not trigger this step.
                if ((SingletonBehaviour<BuildingManager>.Instance.GetBuildings<DustTree>().Length >= 1)
                    && (SingletonBehaviour<BuildingManager>.Instance.GetBuildings<DustTree>()[0].Tile.IsConnectedToCapital()))
                {
                    return true;
                }
                break;

            case TutorialMilestone.CommoditiyDetailsMsg:
                if (SingletonBehaviour<Player>.Instance.TotalMatterEarned > 0)
                {
                    return true;
                }
                break;

            case TutorialMilestone.ScoutingDetailsMsg:
                return true;

            case TutorialMilestone.HousingDetailsPreMsg:
                if (SingletonBehaviour<ScoutManager>.Instance.NumIslandsPlaced >= 5)
                    return true;
                break;

            case TutorialMilestone.HousingDetailsMsg:
                return true;

            case TutorialMilestone.SpeedControlDetailsMsg:
                if ((SingletonBehaviour<BuildingManager>.Instance.GetBuildings<House>().Length >= 1)
                    && (SingletonBehaviour<BuildingManager>.Instance.GetBuildings<FruitTree>().Length >= 1))
                {
                    return true;
                }
                break;

            case TutorialMilestone.SpeedCautionMsg:

                return true;

            case TutorialMilestone.ScienceDetailsPreMsg:
                // Likewise, only the first house's consumer is examined.
                if ((SingletonBehaviour<BuildingManager>.Instance.GetBuildings<House>().Length >= 1)
                    && (SingletonBehaviour<BuildingManager>.Instance.GetBuildings<House>()[0].GetComponent<CommodityConsumer>().IsCurrentlyConsuming))
                {
                    return true;
                }
                break;

            case TutorialMilestone.ScienceDetailsMsg:
                return true;

            case TutorialMilestone.ResearchDetailsMsg:
                if (SingletonBehaviour<TechManager>.Instance.CurrentResearchRate  > 0)
                {
                    return true;
                }
                break;

            case TutorialMilestone.TechTreeDetailsMsg:
                return true;

            case TutorialMilestone.MonolithDetailsMsg:
                // The tech tree is opened when ResearchDetailsMsg is dismissed, so this step waits
                // until the player has closed it and any popup, and has at least one technology
                // researched.
                if(!SingletonBehaviour<UIManager>.Instance.IsShowingPopupPanel && !SingletonBehaviour<UIManager>.Instance.TechTreePanel.IsShowing && SingletonBehaviour<TechManager>.Instance.NumResearchedTechnologies >= 1)
                    return true;
                break;

            case TutorialMilestone.MonolithConnectedMsg:
                
                Monolith[] monoliths = SingletonBehaviour<BuildingManager>.Instance.GetBuildings<Monolith>();
                if(monoliths.Length >= 1)
                {
                    for(int i = 0; i < monoliths.Length; i++)
                        if(monoliths[i].IsConnected)
                            return true;
                }
                break;
            case TutorialMilestone.MonolithBonusMsg:
                if (SingletonBehaviour<MonolithManager>.Instance.NumMonolithsActivated >= 1)
                {
                    return true;
                }
                break;
            case TutorialMilestone.MonolithResearchMsg:
                if (SingletonBehaviour<MonolithManager>.Instance.NumMonolithsActivated >= 2)
                {
                    return true;
                }
                break;
        }
        return false;
    }
	/// <summary>
	/// The index is not advanced here. After the step is shown, the next frame is blocked only by
	/// _isTutorialShowing, which OnShowTutorialPanel sets, and the index moves on in
	/// OnHideTutorialPanel.
	/// </summary>
	public void Update()
    {
		if(!_skippingTutorial) {

			if(!_waitingOnTimer) {
				if(!_isTutorialShowing && ShouldTutorialShow((TutorialMilestone) _tutorialStepIndex)) {
					_waitingOnTimer = true;
					_tutTimer.Reset();
				}
			}
			else if(_tutTimer.HasElapsed) {

				_tutSteps.AdvanceTutorial((TutorialMilestone)_tutorialStepIndex);
				_waitingOnTimer = false;
			}
		}
    }

	//This gets called after the tutorial panel is already showing
	public void OnShowTutorialPanel()
	{
		_isTutorialShowing = true;

		UIManager.Instance.HideHUDElement(HUDElement.InfoPanel);

	}

    // Called when clicking anywhere on tutorial text panel
    public void OnHideTutorialPanel()
	{
		//Do any necessary milestone cleanups
		TutorialEndSpecialInstructions((TutorialMilestone)_tutorialStepIndex);

		//Move to the next milestone
		_tutorialStepIndex++;
		// The side effects above run for the milestone just dismissed, because the index is
		// incremented only after them.
		_isTutorialShowing = false;
    }

    /// <summary>
    /// Runs once per dismissed milestone. Dismissing InfoPanelDetailsMsg starts fast game speed,
    /// which returns to normal when CommoditiyDetailsMsg is dismissed. Dismissing
    /// MonolithResearchMsg sets _skippingTutorial, ending the Update loop.
    /// </summary>
    private void TutorialEndSpecialInstructions(TutorialMilestone milestone)
    {
        switch(milestone)
        {
            case TutorialMilestone.ScoutingDetailsMsg:

                //Adds 4 tutorial islands to the pool and removes the tutorial mode funcitonality from the scout manager
                ScoutManager.Instance.AddTutorialIslandToPool(1);
                ScoutManager.Instance.AddTutorialIslandToPool(2);
                ScoutManager.Instance.AddTutorialIslandToPool(3);
                ScoutManager.Instance.AddTutorialIslandToPool(4);
                ScoutManager.Instance.SetTutorialMode(false);

                UIManager.Instance.SetButtonPulsing(HUDElement.IslandTools);
                break;
            case TutorialMilestone.InfoPanelDetailsMsg:

                AutoSingletonBehaviour<GameSession>.Instance.SetGameSpeed(GameSpeed.Fast);
                break;
            case TutorialMilestone.CommoditiyDetailsMsg:
                AutoSingletonBehaviour<GameSession>.Instance.SetGameSpeed(GameSpeed.Normal);
                break;
            case TutorialMilestone.ResearchDetailsMsg:
                UIManager.Instance.TechTreePanel.Show();
                break;
            case TutorialMilestone.MonolithDetailsMsg:
                //Discover 3 monoliths
                MonolithManager.Instance.DiscoverNewMonolith();
                MonolithManager.Instance.DiscoverNewMonolith();
                MonolithManager.Instance.DiscoverNewMonolith();
                MonolithManager.Instance.SetTutorialMode(false);
                break;
            case TutorialMilestone.MonolithResearchMsg:
                _skippingTutorial = true;
                break;

        }
    }

    /// <summary>
    /// Shows the current step at once and advances the index with no trigger, timer or dismissal,
    /// and without running TutorialEndSpecialInstructions for that step.
    /// </summary>
    public void DebugAdvanceTutorial()
    {
        _tutSteps.AdvanceTutorial((TutorialMilestone)_tutorialStepIndex);
        _tutorialStepIndex++;
    }

	/// <summary>
	/// Both lookups pass a raw index straight to the steps list, so it must be below
	/// TutorialStepsCount.
	/// </summary>
	public Sprite GetSpriteForStep(int tutIndex)
	{
		return _tutSteps.GetSpriteForStep(tutIndex);
	}

	public string GetMessageForStep(int tutIndex)
	{
		return _tutSteps.GetMessageForStep(tutIndex);
	}
}
