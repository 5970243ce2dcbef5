/*
 * Unlocks the player's developer cheat ability when the object starts.
 */
using UnityEngine;

public class CinemaCheats : MonoBehaviour
{
	private void Start()
	{
		SingletonBehaviour<Player>.Instance.UnlockAbility(Ability.DeveloperCheats);
	}

	private void Update()
	{
	}
}
