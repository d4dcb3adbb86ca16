using UnityEngine;

/*
 * this collector builds a stack of effect with one abilityEffect acting on its own.
 * 
 * with every new case an effect is collected, the IsEffectAnActiveChild method
 * forces the collector's child to be of a different type. This way it is impossible
 * to have second movement newEffect from item A child the player's game object and second 
 * item B to change movement of player again. However you can collect item A again
 * while its already acting on the player rerestarting a game object's despawn time.
 */
public class ItemBehaviourCollector : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public bool IsEffectAnActiveChild(AItemEffect effect)
	{
		Shuffle_.Assert(effect != null, "effect parameter is null!");
		// All components of the exact runtime type on the collector, including the one just added.
		var foundComponents = GetComponents(effect.GetType());
		foreach(AItemEffect foundEffect in foundComponents)
		{
			if(foundEffect == effect)
			{
				// The newly added component is skipped, so only an earlier copy counts as active.
				continue;
			}
			
			if(foundEffect.enabled)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// With removeHistory the components are also destroyed; otherwise they stay attached but
	/// asleep.
	/// </summary>
	public void RemoveItems(bool removeHistory)
	{
		// deactivate&destroy singleEffect items
		if(removeHistory)
		{
			foreach(AItemEffect effect in GetComponents<AItemEffect>()){
				if(effect.enabled)
				{
					effect.Sleep();
				}
				Destroy(effect);
			}
		}
		else
		{
			foreach(AItemEffect effect in GetComponents<AItemEffect>()){
				if(effect.enabled)
				{
					effect.Sleep();
				}
			}
		}
	}
}
