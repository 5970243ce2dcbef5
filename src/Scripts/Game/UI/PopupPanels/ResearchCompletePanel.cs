/*
 * Popup that announces a finished research. Show(technology) fills the icon, name and description
 * from the given Technology, then opens the panel through the base OnShow.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResearchCompletePanel : PopupPanel
{
	#region Variables

	[SerializeField] private Image _researchIcon;
	[SerializeField] private Text _researchName;
	[SerializeField] private Text _researchDescription;

	#endregion

	#region Public Methods

	public void Show(Technology technology)
	{
		TechnologyComponent techComponent = technology.GetComponent<TechnologyComponent> ();
		UnlockBuilding unlockBuilding = techComponent as UnlockBuilding;

		_researchIcon.sprite = technology.IconSprite;
		// Uses the Technology object's name as the displayed title.
		_researchName.text = technology.name;
		_researchDescription.text = technology.Description;

		OnShow ();
	}

	#endregion
}
