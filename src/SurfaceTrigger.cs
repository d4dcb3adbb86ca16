using UnityEngine;

/// <summary>
/// The player has entered the trigger for the surface of a slice or grindrail
/// </summary>
public class SurfaceTrigger : TriggerBehaviour {
  /// <summary>
  /// The skater has stayed on the surface
  /// </summary>
  /// <param name="skater">skater</param>
  public virtual void OnSkaterStay(ASkater skater) {

  }

  /// <summary>
  /// The skater has entered the surface
  /// </summary>
  /// <param name="skater"></param>
  public virtual void OnSkaterEnter(ASkater skater) {

  }
}
