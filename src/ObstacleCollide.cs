using UnityEngine;

/// <summary>
/// Default Crash cube for the Normal Obstacle
/// </summary>
public class ObstacleCollide : CollisionBehaviour {
}
