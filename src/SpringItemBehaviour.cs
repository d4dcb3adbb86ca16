using UnityEngine;

/// <summary>
/// One-shot effect: IsFinished stays true, so it is disabled on its first Update.
/// </summary>
public class SpringItemEffect : AItemEffect {
	
	private RigidSkater skater;
	
	public override void OnStart ()
	{
		skater = UnityHelpers.FindObjectOfType<RigidSkater>();
		if(skater != null) {
			// Velocity change ignores mass: +1 to x and +8 to y at once.
			skater.rigidbody.AddForce(1.0f, 8.0f, 0.0f, ForceMode.VelocityChange);
		}
	}
}

/// <summary>
/// Put this script on the game object you want to be collectable by the player.
/// Make sure there is a collider in that game object to be trigger-able.
/// </summary>
public class SpringItemBehaviour : ItemBehaviour
{	
	public override MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_SPRING;
	}
	
	public override AItemEffect StartItemEffect (GameObject parent)
	{
		// Each pickup adds a component that launches in OnStart.
		return parent.AddComponent<SpringItemEffect>();
	}
	
	public override string CollectMessage ()
	{
		return "Sprungfeder";
	}
}
