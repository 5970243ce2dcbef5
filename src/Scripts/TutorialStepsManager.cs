/*
 * Holds the authored data for each tutorial milestone and applies it: it unlocks buildings and HUD
 * elements, and shows the step's message, optional image and highlight point through UIManager.
 * Entries are looked up by a milestone's integer value, and MoveUp, MoveDown and Clear edit the
 * list in place.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialStepsManager : MonoBehaviour
{
	/// <summary>
	/// The empty-array defaults let TutorialStepUnlock loop over a step that has nothing
	/// configured.
	/// </summary>
	[System.Serializable]
	public class TutorialStepClass
	{
		public RectTransform highlightPoint;
		public string message;
		public Sprite image;

		public HUDElement[] HUDEnabled = new HUDElement[0];
		public BuildingCategory[] BuildingCategoryEnabled = new BuildingCategory[0];
		public GameObject[] UnlockedBuildings = new GameObject[0];
	} 

    [SerializeField]
    List<TutorialStepClass> TutorialStepList = new List<TutorialStepClass>(EnumUtils.GetCount<TutorialMilestone>());


	/// <summary>
	/// Gets how many steps are in the tutorial
	/// </summary>
    public int TutorialStepsCount { get { return TutorialStepList.Count; } }

    public void AdvanceTutorial(TutorialMilestone milestone)
    {
		TutorialStepUnlock(milestone);

		RectTransform rect = TutorialStepList[(int) milestone].highlightPoint;
		// This fallback is used when the step has no highlight target; otherwise the rect's screen
		// position is offset by half its width and height.
		Vector2 highlightPoint = new Vector2(-100,-100);
		if(rect != null)
			highlightPoint = rect.GetScreenSpacePosition() + new Vector2(rect.GetScreenSpaceWidth()/2f, rect.GetScreenSpaceHeight()/2f);

		//Show the tutorial
		if (TutorialStepList[(int)milestone].image != null)
		{
			
			UIManager.Instance.ShowTutorial(TutorialStepList[(int)milestone].message, highlightPoint,
				TutorialStepList[(int)milestone].image);
		}
		else
		{
			UIManager.Instance.ShowTutorial(TutorialStepList[(int)milestone].message, highlightPoint);
		}

		
    }

	/// <summary>
	/// Kept apart from showing the panel so that RestoreTutorialPoint can replay a completed step's
	/// unlocks alone.
	/// </summary>
	public void TutorialStepUnlock(TutorialMilestone milestone)
	{
		//Unlock new facilities for the player!
		TutorialStepClass step = TutorialStepList[(int)milestone];

		for (int i = 0; i < step.UnlockedBuildings.Length; i++)
			BuildingManager.Instance.AddAvailableBuilding(step.UnlockedBuildings[i]);

		for (int i = 0; i < step.HUDEnabled.Length; i++)
			UIManager.Instance.ShowHUDElement(step.HUDEnabled[i]);

		for (int i = 0; i < step.BuildingCategoryEnabled.Length; i++)
			UIManager.Instance.ShowHUDElement(step.BuildingCategoryEnabled[i]);
	}
	
    /// <summary>
    /// Swaps the entry with the previous one; index 0 is left unchanged.
    /// </summary>
    public void MoveUp(TutorialMilestone milestone)
    {
        if ((int)milestone > 0)
        {
            TutorialStepClass cachedStep = TutorialStepList[(int)milestone];
            TutorialStepList[(int)milestone] = TutorialStepList[(int)milestone - 1];
            TutorialStepList[(int)milestone - 1] = cachedStep;
        }
    }

    public void MoveDown(TutorialMilestone milestone)
    {
        // Swaps with the next entry by moving that entry up; the bound uses the enum's count, not
        // the list's Count.
        if((int)milestone+1 < EnumUtils.GetCount<TutorialMilestone>()) //Less than enum amount
        {
            MoveUp(milestone + 1);
        }
    }

    public void Clear(TutorialMilestone milestone)
    {
        // A fresh step has empty arrays and no message, image or highlight.
        TutorialStepList[(int)milestone] = new TutorialStepClass();
    }

	public Sprite GetSpriteForStep(int tutIndex)
	{
		return TutorialStepList[tutIndex].image;
	}

	public string GetMessageForStep(int tutIndex)
	{
		return TutorialStepList[tutIndex].message;
	}
}
