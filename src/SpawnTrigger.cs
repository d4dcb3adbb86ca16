using UnityEngine;

/// <summary>
/// Trigger to animate the obstacle
/// </summary>
public class SpawnTrigger : TriggerBehaviour {
  /// <summary>
  /// Called to setup the prefab.
  /// </summary>
  public override void SetupPrefab() {
    // Only the base trigger setup; the work happens in Awake.
    base.SetupPrefab();      
  }

  /// <summary>
  /// First loaded
  /// </summary>
  private void Awake() {    
    // Stops the animation of the first Animation found under the parent, so the obstacle stays
    // still until triggered.
    transform.parent.GetComponentInChildren<Animation>().Stop();
  }
}
