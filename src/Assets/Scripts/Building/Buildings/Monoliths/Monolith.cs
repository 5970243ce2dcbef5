/*
 * Monolith building that latches as connected once its tile reaches the capital during a commodity
 * network change. After that it can be activated once, granting its global bonuses at the
 * manager's current bonus level.
 */
using UnityEngine;

public class Monolith : Building, ICommodityNetworkChangeListener {
   [SaveField]
   protected bool _hasBeenConnected;
   [SaveField] 
   protected bool _hasBeenActivated;

   IGlobalBonusGranter[] _bonusGranters;

   public bool IsConnected {
      get { return _hasBeenConnected; }
   }

   public bool IsActivated {
      get { return _hasBeenActivated; }
   }

   public override void Awake() {
      base.Awake();
      _bonusGranters = GetComponents<IGlobalBonusGranter>();
      // Each monolith that wakes removes its own concrete type from the manager's pool.
      MonolithManager.Instance.RemoveMonolithTypeFromPool(GetType());
   }

   #region ICommodityNetworkChangeListener implementation

   public void OnCommodityNetworkChange() {
      // Once set, the flag is never cleared here, even if the tile later loses its connection.
      if (!_hasBeenConnected && Tile.IsConnectedToCapital()) {
         _hasBeenConnected = true;
      }
   }

   #endregion

   public void ActivateMonolith() {
      // Both flags are saved and never reset here, so activation happens at most once per
      // monolith.
      if (_hasBeenConnected && !_hasBeenActivated) {
         for (int i = 0; i < _bonusGranters.Length; i++) {
            _bonusGranters[i].GrantGlobalBonus(MonolithManager.Instance.GetCurrentBonusLevel());
         }
         MonolithManager.Instance.ConnectMonolith(this);
         _hasBeenActivated = true;
      }
   }
}
