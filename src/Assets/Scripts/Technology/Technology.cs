using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class Technology : MonoBehaviour {

	[SerializeField] private int _scienceCost = 100;
	[SerializeField] private TechnologyType _technologyType;
	[SerializeField] private DependencyType _dependencyType;
	[SerializeField] private Technology[] _dependencies;
	[SerializeField, TextArea(3, 20)] private string _description = "This is a technology description. It should tell you what you're about to unlock you lucky devil! ... Somebody should change it.";
	[SerializeField] private List<DependencyLine> _dependencyLines;
	[SaveField] private float _currentScienceInvested;

	private TechnologyComponent[] _technologyComponents;
	private Building _unlockBuilding;
	private Sprite _iconSprite;
	private Vector3 _lastPosition;
	private EventModifiers _eventModifiers;
	private bool _isReseached;

	public int ScienceCost {
		get { return _scienceCost; }
	}
	public bool IsResearched {
		get { return _isReseached; }
	}
	public float CurrentScienceInvested
	{
		get { return _currentScienceInvested; }
	}
	public float ProportionComplete {
		get { return _currentScienceInvested / _scienceCost; }
	}
	public string Description {
		get { return _description; }
	}
	public bool HasAnyDependencies {
		get { return _dependencies.Length > 0; }
	}
	public Technology[] Dependencies{
		get { return _dependencies; }
	}
	public List<DependencyLine> DependencyLines {
		get { return _dependencyLines; }
	}
	public int NumDependencies {
		get { return _dependencies.Length; }
	}
	public float EstimatedtimeRemaining {
		get { return (_scienceCost - _currentScienceInvested) / Mathf.Max(SingletonBehaviour<TechManager>.Instance.CurrentMaxResearchRate, 1) * 60; }
	}
	public Sprite IconSprite {
		get { return _iconSprite; }
	}
	public TechnologyType TechnologyType {
		get { return _technologyType; }
	}

	private const float _snapInterval = 0.25F;

	#region Engine Functions 
	private void Awake() {
		_technologyComponents = GetComponents<TechnologyComponent>();
	}
	private void Start() {
		var unlockBuilding = GetComponent<UnlockBuilding>();
		if (unlockBuilding != null) {
			_iconSprite = unlockBuilding.GetBuildingPrefab().GetComponent<SelectableObject>().Icon;
			_description = NameManager.RenamePlaceholders(unlockBuilding.GetBuildingPrefab().GetComponent<Description>().Text);
		} else {
			_iconSprite = SingletonBehaviour<IconManager>.Instance.ScienceIconSprite;
			_description = NameManager.RenamePlaceholders(_description);
		}
		name = NameManager.RenamePlaceholders(name);
	}
	#endregion

	#region Public Functions 
	public bool IsUnlocked() {
		int numDependenciesResearched = 0;
		for (int i = 0; i < _dependencies.Length; i++) {
			if (_dependencies[i].IsResearched) {
				if (_dependencyType == DependencyType.RequiresOne) {
					return true;
				}
				numDependenciesResearched++;
			}
		}
		return numDependenciesResearched == _dependencies.Length;
	}

	#region Research Functions 
	private void OnResearchComplete() {
		for (int i = 0; i < _technologyComponents.Length; i++) {
			_technologyComponents[i].OnResearchComplete();
		}
	}
	public void CompleteResearch() {
		_isReseached = true;
		_currentScienceInvested = _scienceCost;
		OnResearchComplete();
	}

	private void Update() {
		if (!IsResearched && (_scienceCost - _currentScienceInvested) < Mathf.Epsilon) {
			CompleteResearch();
		}
	}

	public void Research(float amount) {
		_currentScienceInvested = Mathf.Min(_currentScienceInvested + amount, _scienceCost);
		if ((_scienceCost - _currentScienceInvested) < Mathf.Epsilon) {
			CompleteResearch();
		}
	}
	#endregion

	#region Editor 
	private void OnValidate() {
		// remove DependencyLines if they are not in dependencies 
		for (int i = 0; i < _dependencyLines.Count; i++) {
			if (!_dependencies.Contains(_dependencyLines[i].StartTechnology)) {
				_dependencyLines.RemoveAt(i);
				i--;
			}
		}

		// add dependency line if dependency line doesn't exist, to line up with lines.
		for (int i = 0; i < _dependencies.Length; i++) {
			if (_dependencies[i] != null) {
				bool containsDependency = false;
				for (int j = 0; j < _dependencyLines.Count; j++) {
					if (_dependencyLines[j].StartTechnology == _dependencies[i]) {
						containsDependency = true;
						break;
					}
				}
				if (!containsDependency) {
					_dependencyLines.Add(new DependencyLine(_dependencies[i], this));
				}
			}
		}
	}
	#endregion
}
#endregion 
