/*
 * Adds a ZoomOutEffect to the collector's object on pickup, with its own sound and the localized
 * "Kamera Zoom" message.
 */
using UnityEngine;

public class ZoomOutItemBehaviour : ItemBehaviour
{	
	public override MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_ZOOM;
	}
	
	public override AItemEffect StartItemEffect (GameObject parent)
	{
		return parent.AddComponent<ZoomOutEffect>();
	}
	
	public override string CollectMessage ()
	{
		return "Kamera Zoom";
	}
}
