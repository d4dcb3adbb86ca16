using UnityEngine;

/// <summary>
/// Put this script on the game object you want to be collectable by the player.
/// Make sure there is a collider in that game object to be trigger-able.
/// </summary>
public class ScoreMultiplierItemBehaviour : ItemBehaviour
{	
	private ScoreMultiplierItemBehaviour()
	{
		// Set in the constructor so it applies before Awake and OnEnable.
		triggerOnce = true;
	}
	
	public override MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_SCORE_MULTIPLIER;
	}
	
	/// <summary>
	/// Returns a new component each time; a second pickup while one runs only extends the timer.
	/// </summary>
	public override AItemEffect StartItemEffect (GameObject parent)
	{
		return parent.AddComponent<ScoreMultipliersEffect>();
	}
	
	public override string CollectMessage ()
	{
		return "Punkte Multiplikator";
	}
}
