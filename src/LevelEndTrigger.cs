using UnityEngine;

/// <summary>
/// Stops the player narg
/// </summary>
public class LevelEndTrigger : TriggerBehaviour {
  /// <summary>
  /// base
  /// </summary>
  public override void SetupPrefab() {
    // Does nothing beyond the trigger setup of the base.
    base.SetupPrefab();
  }
}
