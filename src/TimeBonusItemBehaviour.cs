/*
 * Adds a TimeBonusEffect on pickup; it shows no collect message, since CollectMessage keeps the
 * empty default.
 */
using UnityEngine;

public class TimeBonusItemBehaviour : ItemBehaviour
{	
	public override MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_TIME_BONUS;
	}
	
	public override AItemEffect StartItemEffect (GameObject parent)
	{
		return parent.AddComponent<TimeBonusEffect>();
	}
}
