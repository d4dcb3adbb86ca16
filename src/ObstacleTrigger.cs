using UnityEngine;

/// <summary>
/// Generic item for the player to hit during gameplay
/// </summary>
public class ObstacleTrigger : TriggerBehaviour {    
}
