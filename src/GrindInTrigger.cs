using UnityEngine;

/// <summary>
/// Grind trigger for slice behaviour
/// </summary>
public class GrindInTrigger : TriggerBehaviour {     
}
