using Models;
using UnityEngine;

/// <summary>
/// Obstacle behaviour base class
/// </summary>
public class ObstacleBehaviour : MonoBehaviour {

  /// <summary>
  /// Trigger for the obstacle
  /// </summary>
  private ObstacleTrigger obstacleTrigger;

  private void Awake() {
    // The loop does nothing with the parts it finds.
    VisualisationBehaviour[] visualisation = GetComponentsInChildren<VisualisationBehaviour>();
    foreach (VisualisationBehaviour part in visualisation) {
    }
  }
}
