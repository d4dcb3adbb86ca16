/*
 * The exit of a portal, which also stays and can fire repeatedly. Outside the Editor scene its
 * animation is stopped at start; each trigger plays it and holds the last frame.
 */
using UnityEngine;

public class TeleporterTargetItemBehaviour : ItemBehaviour
{	
	protected override void Awake()
	{
		destroyOnTrigger = false;
		triggerOnce = false;
		base.Awake();
		
		if(Application.loadedLevelName != "Editor")
		{
			animation["Take 001"].wrapMode = WrapMode.ClampForever;
			animation.Stop();
		}
	}
	
	public override AItemEffect StartItemEffect (GameObject parent)
	{
		animation.Play("Take 001");
		var particle = Instantiate(Resources.Load("Prefabs/FX/TeleporterTargetItem")) as GameObject;
		particle.transform.position = transform.position + new Vector3(0.0f, 1.0f, 0.0f);
		return null;
	}
}
