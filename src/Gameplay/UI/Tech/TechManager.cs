/*
 * Tracks the one technology under research, feeds it science and counts finished technologies.
 * Update recounts science buildings and research rates every frame from all ScienceProducer
 * components, so those values are never saved. GainScience pushes science into the current
 * technology and, once it is researched, OnResearchComplete reports it before the current research
 * is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class TechManager : SingletonBehaviour<TechManager>
{
    [SaveField]
    private Technology _currentResearch;

    private int _currentResearchRate;
    private int _numScienceBuildings;
    private int _numOperationalScienceBuildings;
    private int _currentMaxResearchRate;
    [SaveField]
    private int _researchedTechnologies;

    public Technology CurrentResearch { get { return _currentResearch; } }
    public bool IsCurrentlyResearching { get { return _currentResearch != null; } }
    public int NumScienceBuildings { get { return _numScienceBuildings; } }
    public int NumOperationalScienceBuildings { get { return _numOperationalScienceBuildings; } }
    public int CurrentResearchRate { get { return _currentResearchRate; } }
    public int CurrentMaxResearchRate { get { return _currentMaxResearchRate; } }
    public int NumResearchedTechnologies { get { return _researchedTechnologies; } }

    /// <summary>
    /// Replaces whatever was being researched; from then on only the new technology receives
    /// science.
    /// </summary>
    public void StartResearch(Technology technology)
    {
        _currentResearch = technology;
    }

    public bool CanDoResearch()
    {
        // Research needs at least one science building and at least one technology not yet
        // researched.
        if (SingletonBehaviour<BuildingManager>.Instance.GetBuildingComponents<ScienceProducer>().Length < 1)
            return false;

        return _researchedTechnologies < SingletonBehaviour<TechTree>.Instance.NumTechnologies;
    }

    public void GainScience(float amount)
    {
        // Science that arrives while nothing is being researched is discarded.
        if (_currentResearch != null)
        {
            _currentResearch.Research(amount);

            if (_currentResearch.IsResearched)
            {
                OnResearchComplete(_currentResearch);
                _currentResearch = null;
            }
        }
    }

    private void Update()
    {

        ScienceProducer[] scienceProducers = SingletonBehaviour<BuildingManager>.Instance.GetBuildingComponents<ScienceProducer>();

        _numScienceBuildings = scienceProducers.Length;
        _numOperationalScienceBuildings = 0;
        _currentResearchRate = 0;
        _currentMaxResearchRate = 0;

        // Example: three producers at rates 2, 3 and 5 with only the 3 producing give a max rate
        // of 10, a current rate of 3 and one operational building.
        for (int i = 0; i < scienceProducers.Length; i++)
        {
            _currentMaxResearchRate += scienceProducers[i].ProductionRate;

            if (scienceProducers[i].IsProducingScience)
            {
                _numOperationalScienceBuildings++;
                _currentResearchRate += scienceProducers[i].ProductionRate;
            }
        }
    }

    private void OnResearchComplete(Technology technology)
    {
        UnityEngine.Analytics.Analytics.CustomEvent("TechnologyResearched", new Dictionary<string, object>
        {
            { "SessionID",  AutoSingletonBehaviour<GameSession>.Instance.SessionID },
            { "Technology",  technology.name },
        });
        // Incremented once per completion and compared with the tech tree's total in
        // CanDoResearch.
        _researchedTechnologies++;

        Sound.Play(Sound.Sfx.ResearchComplete, tag: "AudioSound");

        // If another popup panel is open, completion is shown as an urgent notification instead of
        // the completion panel.
        if (!SingletonBehaviour<UIManager>.Instance.IsShowingPopupPanel)
        {
            SingletonBehaviour<UIManager>.Instance.ResearchCompletePanel.Show(technology);
        }
        else
        {
            SingletonBehaviour<UIManager>.Instance.ShowNotification("Research Complete", NotificationPriority.Urgent, technology.name + " has finished researching. Open the Tech Tree to start new research");
        }
    }
}
