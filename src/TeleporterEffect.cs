/*
 * Moves the player to the target's x and y on start while keeping the player's own z. The target
 * must be set before OnStart runs.
 */
using UnityEngine;

public class TeleporterEffect : AItemEffect
{
	public TeleporterTargetItemBehaviour target = null;
	
	public override void OnStart ()
	{
		Shuffle_.Assert(target != null, "you have to set the teleporter target somewhere!");
		var player = UnityHelpers.FindObjectOfType<Player>();
		player.transform.position = new Vector3(target.transform.position.x, target.transform.position.y, player.transform.position.z);
	}
}
