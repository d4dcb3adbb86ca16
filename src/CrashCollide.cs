using UnityEngine;

/// <summary>
/// Crash cube for the Normal Obstacle
/// </summary>
public class CrashCollide : CollisionBehaviour {  
}
