/*
 * When its technology finishes research, this unlocks the configured ability on the Player
 * singleton.
 */
using UnityEngine;

#region Technology Components 
public class UnlockAbility : TechnologyComponent {
	[SerializeField] private Ability _ability;

	public override void OnResearchComplete() {
		SingletonBehaviour<Player>.Instance.UnlockAbility(_ability);
	}
}
#endregion
