using UnityEngine;

/// <summary>
/// Generic Crash trigger for the player
/// </summary>
public class CrashTrigger : TriggerBehaviour {
}
