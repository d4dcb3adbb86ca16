using UnityEngine;

/// <summary>
/// Parent behaviour, components are created on the run and applied to child with prefab set up
/// </summary>
public class MaxBehaviour : MonoBehaviour {
  /// <summary>
  /// Does nothing here; subclasses build their components in it.
  /// </summary>
  public virtual void SetupPrefab() {
  }
}
