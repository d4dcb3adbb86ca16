using UnityEngine;

/// <summary>
/// Generic Crash trigger for the Player.  Generally slices should be using this class instead of the parent one.
/// This difference is only really for clarity's sake, the behaviour is the same as the parent class.
/// </summary>
public class FallTrigger : CrashTrigger {
}
