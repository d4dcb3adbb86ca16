/*
 * Turns a prefab child into an invisible mesh collider by removing its renderer, and registers it
 * as its parent SliceBehaviour's collide object.
 */
using UnityEngine;

public class CollisionBehaviour : MaxBehaviour {
  /// <summary>
  /// Setup the prefab
  /// </summary>
  public override void SetupPrefab() {
    DestroyImmediate(gameObject.GetComponent<MeshRenderer>());
    gameObject.AddComponent<MeshCollider>();
    if (transform.parent != null) {
      SliceBehaviour sliceBehaviour = transform.parent.GetComponent<SliceBehaviour>();
      if (sliceBehaviour != null) {
        sliceBehaviour.collide = gameObject;
      }
    }
  }
}
