/*
 * A portal that stays in place and fires every time it is entered. On trigger it takes the entry
 * right after itself in the level's item list as its target. It passes that target to a new
 * TeleporterEffect and spawns a particle above and in front of the portal.
 */
using UnityEngine;

public class TeleporterItemBehaviour : ItemBehaviour
{
	public override MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_TELEPORT;
	}
	
	protected override void Awake() {
		destroyOnTrigger = false;
		triggerOnce = false;
		base.Awake();
	}
	
	public override string CollectMessage ()
	{
		return "Portal";
	}
	
	public override AItemEffect StartItemEffect (GameObject parent)
	{	
		var level = UnityHelpers.FindObjectOfType<LevelBehaviour>();
		// FindIndex gives -1 when the item is absent, which the assert reports. If this is the
		// last item, indexing thisIdx+1 throws.
		var thisIdx = level.items.FindIndex(x => x == this);
		
		Shuffle_.Assert(thisIdx >= 0, "failed to lookup item");
		var target = level.items[thisIdx+1] as TeleporterTargetItemBehaviour;
		Shuffle_.Assert(target != null, "failed to lookup teleporter target.");
		
		var teleporter = parent.AddComponent<TeleporterEffect>();
		teleporter.target = target;
		
		var particle = Instantiate(Resources.Load("Prefabs/FX/TeleporterItem")) as GameObject;
		particle.transform.position = transform.position + new Vector3(0.0f, 1.0f, -1.0f);
		
		return teleporter;
	}
}
