/*
 * Item behaviour for slow motion: plays the bullet-time sound, shows "Slow Motion" on pickup, and
 * adds a BulletTimeEffect to the given object when activated.
 */
using UnityEngine;

public class BulletTimeItemBehaviour : ItemBehaviour
{
    public BulletTimeItemBehaviour()
        : base()
    {
        
    }

    public override MusicPlayerBehaviour.eSFXId SoundEffect()
    {
        return MusicPlayerBehaviour.eSFXId.ITEM_BULLETTIME;
    }

    public override AItemEffect StartItemEffect(GameObject parent)
    {
        return parent.AddComponent<BulletTimeEffect>();
    }

    public override string CollectMessage()
    {
        return "Slow Motion";
    }
}
