using UnityEngine;

/// <summary>
/// Parent behaviour for Triggers i.e. not seen by player
/// </summary>
public class TriggerBehaviour : CollisionBehaviour {
  /// <summary>
  /// Set up the prefab
  /// </summary>
  public override void SetupPrefab() {
    // The base adds the MeshCollider that is marked as a trigger here.
    base.SetupPrefab();
    GetComponent<MeshCollider>().isTrigger = true;
  }
}
