/*
 * Building that registers itself as the player's capital after base setup.
 */
using UnityEngine;

public class Capital : Building {
   public override void Awake() {
      base.Awake();
      Player.Instance.RegisterCapital(this);
   }
}
