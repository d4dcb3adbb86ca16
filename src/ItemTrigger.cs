using UnityEngine;

/// <summary>
/// Item trigger for slice behaviour
/// </summary>
public class ItemTrigger : TriggerBehaviour {    
}
