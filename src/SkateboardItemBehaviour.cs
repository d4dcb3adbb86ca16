using UnityEngine;

/// <summary>
/// Put this script on the game object you want to be collectable by the player.
/// Make sure there is a collider in that game object to be trigger-able.
/// </summary>
public class SkateboardItemBehaviour : ItemBehaviour
{	
	public override MusicPlayerBehaviour.eSFXId SoundEffect()
	{
		return MusicPlayerBehaviour.eSFXId.ITEM_NEW_BOARD;
	}
	
	protected override void Awake()
	{
		base.Awake();
		// Set after the base Awake, which does not touch this flag.
		triggerOnce = true;
	}

	public override AItemEffect StartItemEffect (GameObject parent)
	{
		var skin = gameObject.GetComponentInChildren<SkateboardItem>().skateboard_skin;
		var resultMenu = UnityHelpers.FindObjectOfType<LevelResultMenu>();
		
		// Unlocking needs a result menu present and is skipped for boards already unlocked, so the
		// notice shows only once.
		if(resultMenu && !Singleton<GlobalSettings>.Instance.IsBoardUnlocked((int) skin))
		{
			Singleton<GlobalSettings>.Instance.UnlockBoard((int) skin);
			resultMenu.ShowBoardUnlocked = true;
			resultMenu.SkinId = (int) skin;
			Debug.Log("board " + skin + " unlocked");
			NotifyUserBehaviour.Notify(Localize_.Localize("Neues Board!"));
		}
		
		// No lasting effect, so the collector is left unchanged.
		return null;
	}
}
