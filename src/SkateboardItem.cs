/*
 * Takes its skin number from the parent's name after the first underscore, so a parent named
 * Board_3 gives skin 3.
 */
using UnityEngine;

public class SkateboardItem : ItemTrigger
{
	
	public SkateboardTextureHelper.SkateboardSkins skateboard_skin;
	
	public override void SetupPrefab ()
	{
		skateboard_skin = (SkateboardTextureHelper.SkateboardSkins) int.Parse(transform.parent.name.Split('_')[1]);
		base.SetupPrefab ();
	}
}
