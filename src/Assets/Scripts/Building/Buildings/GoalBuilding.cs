/*
 * Building that asks the monolith manager to build the goal monolith on Start, unless a scene is
 * loading.
 */
using UnityEngine;

public class GoalBuilding : Building {
   
   private void Start() {
      if (SceneLoader.Instance.IsCurrentlyLoading) {
         return;
      }
      MonolithManager.Instance.BuildGoalMonolith();
   }
}
