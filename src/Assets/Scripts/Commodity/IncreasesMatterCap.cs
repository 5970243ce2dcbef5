/*
 * Raises the player's matter cap by a set amount on Start, and lowers it by the same amount on
 * destroy while a Player instance still exists.
 */
using UnityEngine;

public class IncreasesMatterCap : BuildingComponent, ICapability
{
	[SerializeField] int _matterCapIncrease = 50;
	
	void Start()
	{
		Player.Instance.IncreaseMatterCap(_matterCapIncrease);
	}

	void OnDestroy()
	{
		if (Player.HasInstance)
		{
			Player.Instance.DecreaseMatterCap(_matterCapIncrease);
		}
	}

	public ObjectCapability GetCapability()
	{
		return new ObjectCapability("Increases Matter Cap by " + _matterCapIncrease);
	}
}
