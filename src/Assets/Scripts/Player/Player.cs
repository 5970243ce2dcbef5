using UnityEngine;

/// <summary>
/// Top-level handling of player progress and stats.
/// </summary>
public class Player : SingletonBehaviour<Player> {
	[SerializeField, SaveField, NotNegative]
	private int _matter = 100;
	[SerializeField, NotNegative]
	private int _matterCap = 200;
	[SaveField]
	private Ability _unlockedAbilitiesMask = EnumMask.Nothing;
	[SaveField]
	private float[] _globalBonuses = new float[EnumUtils.GetCount<GlobalBonus>()];
	[SaveField]
	private float[] _commodityProductionBonuses = new float[EnumUtils.GetCount<Commodity>()];
	[SaveField]
	private float _playDuration;
	[SaveField]
	private int _totalMatterEarned;

	private Capital _capital;


	#region Properties

	public Capital Capital {
		get { return _capital; }
	}
	public bool HasCapital {
		get { return _capital != null; }
	}
	public float PlayDuration {
		get { return _playDuration; }
	}
	public int Matter {
		get { return _matter; }
	}

	public int MatterCap {
		// The bonus is truncated to an int, so a bonus of 10.9 adds 10.
		get { return _matterCap + (int)_globalBonuses[(int)GlobalBonus.MatterCap]; }
	}

	public int TotalMatterEarned {
		get { return _totalMatterEarned; }
	}

	#endregion Properties

	#region Unity Callbacks

	public void RegisterCapital(Capital capital) {
		_capital = capital;
	}

	#endregion Unity Callbacks


	#region Private Methods

	/// <summary>
	/// Increases player's play time.
	/// </summary>
	private void Update() {
		if (!GameSession.Instance.IsPaused) {
			// Uses unscaled time so that game speed doesn't change recorded play time. Paused time
			// is excluded.
			_playDuration += UnityEngine.Time.unscaledDeltaTime;
		}
	}

	#endregion Private Methods


	#region Public Methods

	/// <summary>
	/// On failure nothing is deducted, and the player gets visual and sound feedback.
	/// </summary>
	public bool TrySpendMatter(int amount) {
		if (_matter >= amount) {
			_matter -= amount;
			return true;
		}

		UIManager.Instance.ResourceDisplay.ShowNotEnoughMatterFeedback();
		Sound.Play(Sound.DeniedPurchase, tag:"AudioSound");
		return false;
	}

	public void GainMatter(int amount) {
		// The total counts the full amount even when the cap clips it. For example, 190 matter, a
		// cap of 200 and a gain of 30 leave 200 matter, with 30 added to the total.
		_totalMatterEarned += amount;
		// If matter already exceeds the cap, for instance after DecreaseMatterCap, this lowers it
		// to the cap.
		_matter = Mathf.Min(_matter + amount, _matterCap + (int)_globalBonuses[(int)GlobalBonus.MatterCap]);
	}

	public void UnlockAbility(Ability ability) {
		EnumMask.SetFlagTrue(ref _unlockedAbilitiesMask, ability);
		// At the moment we don't need the Concentrator to be active all the time. However, if it does need to be switched on and off, 
		// I think AreasOfEffectShower will need UnlockAbility() and LockAbility() methods called from here.
	}

	public bool IsAbilityUnlocked(Ability ability) {
		return EnumMask.IsFlagTrue(_unlockedAbilitiesMask, ability);
	}

	public void IncreaseMatterCap(int amount) {
		_matterCap += amount;
	}

	public void DecreaseMatterCap(int amount) {
		_matterCap -= amount;
	}

	/// <summary>
	/// Get a bonus that applies globally to the player's whole platform of land. Will be used in multiple places.
	/// </summary>
	/// <param name="bonusType">The bonus that is being queried.</param>
	/// <returns>The level of the queried bonus.</returns>
	public float GetGlobalBonus(GlobalBonus bonusType) {
		// Indexes by enum value, so GlobalBonus values must run from 0 to its count minus 1.
		return _globalBonuses[(int)bonusType];
	}

	/// <summary>
	/// Set the level of a Global Bonus. To be accessed by energy spending upgrade system and Buildings providing bonuses, to set levels.
	/// </summary>
	/// <param name="bonusType">The type of bonus to set.</param>
	/// <param name="value">The new level of the bonus.</param>
	public void SetGlobalBonus(GlobalBonus bonusType, float value) {
		_globalBonuses[(int)bonusType] = value;
	}

	/// <summary>
	/// Get the level of a bonus that only applies to the production of one commodity. Will be used in multiple places.
	/// </summary>
	/// <param name="commodity">The Commodity whose bonus is being queried.</param>
	/// <returns>The level of the queried bonus.</returns>
	public float GetCommodityProductionBonus(Commodity commodity) {
		return _commodityProductionBonuses[(int)commodity];
	}

	/// <summary>
	/// Set the level of a Commodity Production Bonus. To be accessed by energy spending upgrade system and Buildings providing bonuses, to set levels.
	/// </summary>
	/// <param name="commodity">The Commodity whose bonus is being set.</param>
	/// <param name="value">The new level of the bonus.</param>
	public void SetCommodityProductionBonus(Commodity commodity, float value) {
		_commodityProductionBonuses[(int)commodity] = value;
	}

	#endregion Public Methods
}
