using UnityEngine;

/// <summary>
/// Put this script on the game object you want to be collectable by the player.
/// Make sure there is a collider in that game object to be trigger-able.
/// </summary>
public class LetterItemBehaviour : ItemBehaviour
{	
	/// <summary>
	/// Letters are collected once until the item is respawned with force or re-enabled.
	/// </summary>
	private LetterItemBehaviour()
	{
		triggerOnce = true;
	}
	
	public override MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_LETTER;
	}
	
	public override AItemEffect StartItemEffect (GameObject parent)
	{
		// Letters have no timed effect; the HUD is told directly and null keeps the collector
		// unchanged.
		var letter = gameObject.GetComponentInChildren<LetterBehaviour>().letter;
		UnityHelpers.FindObjectOfType<IngameHUD>().OnLetterCollected(letter);
		return null;
	}
}
