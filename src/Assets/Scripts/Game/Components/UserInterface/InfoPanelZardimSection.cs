/*
 * Info panel section for a monolith's bonus. When a target is set, it wires the activate button to
 * the target and fills in the bonus text and the number for each level. Each frame it then
 * re-syncs the active and inactive displays and greys every bonus number except the one for
 * MonolithManager's current bonus level. Once the monolith is activated, it also refreshes the
 * lock text.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelZardimSection : InfoPanelSection
{	
	[SerializeField] private Text _bonusText;
	[SerializeField, EnumIndexed(typeof(MonolithBonusLevel))] private Text[] _bonusNumbers;
	[SerializeField] private Text _bonusLockText;
	[SerializeField] private GameObject _activeDisplay;
	[SerializeField] private GameObject _inactiveDisplay;
	[SerializeField] private ActivateMonolithButton _button;

	private MonolithBonusComponent _myBonus;
	private Monolith _myMonolith;
	
	/// <summary>
	/// Both components are re-read on every call. If the target has no Monolith, the UI keeps its
	/// previous contents and Update stops refreshing it.
	/// </summary>
	public override void SetTargetObject(SelectableObject targetObject)
	{
		_myBonus = targetObject.GetComponent<MonolithBonusComponent>();
		_myMonolith = targetObject.GetComponent<Monolith>();
		
		//is it a monolith?
		if (_myMonolith != null)
		{		
			// set activation button here
			_button.SetTargetObject(targetObject);
			
			_bonusText.text = _myBonus.GetBonusText();
			// Copy bonus number to text for each level
			for (int i = 0; i < _bonusNumbers.Length; i++) _bonusNumbers[i].text = _myBonus.GetBonusNum(i);
			// set active display if needed
			_activeDisplay.SetActive(_myMonolith.IsActivated);
			// set inactive display if needed
			_inactiveDisplay.SetActive(!_myMonolith.IsActivated);
		}
	}

	void Start ()
	{
		
	}
	
	void Update ()
	{
		if (_myMonolith != null)
		{
			_activeDisplay.SetActive(_myMonolith.IsActivated);
			_inactiveDisplay.SetActive(!_myMonolith.IsActivated);

			for (int i = 0; i < _bonusNumbers.Length; i++)
			{
				_bonusNumbers[i].color = UnityEngine.Color.gray;
				// Index i is compared as a MonolithBonusLevel, so the order of _bonusNumbers must
				// match that enum's values.
				if (SingletonBehaviour<MonolithManager>.Instance.GetCurrentBonusLevel() == (MonolithBonusLevel)i)
				{
			// Highlight current bonus level
					_bonusNumbers[i].color = UnityEngine.Color.white;
				}
			}

			// lock text
			if (_myMonolith.IsActivated)
			{
				_bonusLockText.text = _myBonus.GetLockedBonusNum();
			}
		}
	}
}
