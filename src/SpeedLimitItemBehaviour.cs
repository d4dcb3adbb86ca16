/*
 * Adds a SpeedLimitEffect to the collector's object when picked up, and plays its own sound with
 * the "Speed Limit" message.
 */
using UnityEngine;

public class SpeedLimitItemBehaviour : ItemBehaviour
{	
	public override MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_SPEED_LIMIT;
	}
	
	public override AItemEffect StartItemEffect (GameObject parent)
	{
		return parent.AddComponent<SpeedLimitEffect>();
	}
	
	public override string CollectMessage ()
	{
		return "Speed Limit";
	}
}
