using UnityEngine;

/// <summary>
/// Put this script on the game object you want to be collectable by the player.
/// Make sure there is a collider in that game object to be trigger-able.
/// </summary>
public class FloatItemBehaviour : ItemBehaviour
{	
	public override MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_JETPACK;
	}
	
	public override AItemEffect StartItemEffect (GameObject parent)
	{
		// Each pickup adds a new FloatEffect to the collector object; ItemBehaviour decides
		// whether it starts or refreshes an already running one.
		return parent.AddComponent<FloatEffect>();
	}
	
	public override string CollectMessage ()
	{
		return "Schweben";
	}
}
