/*
 * Defines collectable items and the effects they start. When a collider enters an item,
 * OnTriggerEnter asks the subclass for an effect component added to the shared collector's object,
 * then starts it or refreshes it. It then shows the localized message, plays the sound and by
 * default hides the item until Respawn. Each enabled effect's Update calls OnFinished once
 * IsFinished returns true.
 */
using UnityEngine;

public abstract class AItemEffect : MonoBehaviour {
	/// <summary>
	/// Default true means an effect that does not override this disables itself on its first Update
	/// after OnStart, as a one-shot effect.
	/// </summary>
	protected virtual bool IsFinished()
	{
		return true;
	}
	
	public virtual void Sleep()
	{
		enabled = false;
	}
	
	public virtual void OnStart()
	{
	}
	
	public virtual void OnFinished()
	{
		enabled = false;
	}
	
	// default implementation
	public virtual void Update()
	{
		if(IsFinished()) {
			OnFinished();
		}
	}
	
	public virtual void OnRefreshEffect(){
	}
}

/// <summary>
/// Put this script on the game object you want to be collectable by the player.
/// Make sure there is a collider in that game object to be trigger-able.
/// </summary>
public class ItemBehaviour : MonoBehaviour {

	private bool itemTriggered = false;
	
	protected bool triggerOnce = false;
	
	protected bool destroyOnTrigger = true;
	
	/// <summary>
	/// Static, so every item shares one collector, looked up again in each item's Awake.
	/// </summary>
	private static ItemBehaviourCollector collector = null;
	
	public virtual MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_GENERIC;
	}
	
	public virtual string CollectMessage()
	{
		return string.Empty;
	}
	
	public bool ItemTriggered() {
		return itemTriggered;
	}
	
	public virtual bool RespawnItemOnPlayerRespawn()
	{
		return true;
	}
	
	protected virtual void Awake() {
		collector = UnityHelpers.FindObjectOfType<ItemBehaviourCollector>();
	}
	
	void Start()
	{
		StartWhobbleAnim();
	}
	
	void StartWhobbleAnim()
	{
		if(gameObject.name.Contains("SpawnPoint"))
		{
			return;
		}
		VisualisationBehaviour[] children = GetComponentsInChildren<VisualisationBehaviour>();
		foreach(VisualisationBehaviour i in children)
		{
			i.animation.Play("ItemWhobble");
			// The phase comes from the x position, so items at different x start the wobble at
			// different points.
			i.animation["ItemWhobble"].normalizedTime = transform.position.x;
		}
	}

	// Use this for initialization
	protected virtual void OnEnable () {
		// Re-activating the object, as Respawn does, clears the flag so a triggerOnce item can
		// fire again.
		itemTriggered = false;
	}

	public void OnTriggerEnter () {
		if(triggerOnce && itemTriggered) {
			return;
		}
		
		itemTriggered = true;

		if (collector != null) {
			var effect = StartItemEffect(collector.gameObject);
			if (effect != null) {
				// If another enabled effect of this type already runs, the new component only
				// refreshes and stays disabled, so no second one of that type starts here.
				var alreadyActive = collector.IsEffectAnActiveChild(effect);
				if (alreadyActive) {
					effect.OnRefreshEffect();
					effect.enabled = false;
				} else {
					effect.OnStart();
					effect.enabled = true;
				}
				collector.gameObject.transform.parent = effect.transform;
			}
			if(CollectMessage() != string.Empty)
			{
				NotifyUserBehaviour.Notify(Localize_.Localize(CollectMessage()));
			}
			MusicPlayerBehaviour.instance.fireAndForget(SoundEffect());
			if(destroyOnTrigger)
			{
				// Hidden rather than destroyed so that Respawn can activate it again.
				gameObject.SetActiveRecursively(false);
				GameObject particle = Instantiate(Resources.Load("Prefabs/ItemDestroy")) as GameObject;
				particle.transform.position = transform.position;
			}
		}
		else
		{
			Debug.Log ("No instance of ItemCollector found!");
		}
	}
	
	public void Respawn(bool force) {

		// Without force, only items that fired and are not triggerOnce come back, so a collected
		// triggerOnce item stays hidden.
		if(force || (itemTriggered && !triggerOnce)) {
			gameObject.SetActiveRecursively(true);
			GameObject particle = Instantiate(Resources.Load("Prefabs/ItemRespawn")) as GameObject;
			particle.transform.position = transform.position;
		}
		
		StartWhobbleAnim();
	}
	
	// items without an effect of their own return none
	public virtual AItemEffect StartItemEffect(GameObject parent) {
		return null;
	}
}
