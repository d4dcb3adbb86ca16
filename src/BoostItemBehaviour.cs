/*
 * Item behaviour for the boost pickup: plays the boost sound, shows "Boost" when collected, and
 * adds a BoostItemEffect to the given object on activation.
 */
using UnityEngine;

public class BoostItemBehaviour : ItemBehaviour
{

    public BoostItemBehaviour(): base()
    {

    }

    public override MusicPlayerBehaviour.eSFXId SoundEffect()
    {
        return MusicPlayerBehaviour.eSFXId.ITEM_BOOST;
    }

    public override string CollectMessage()
    {
        return "Boost";
    }

    public override AItemEffect StartItemEffect(GameObject parent)
    {
        return parent.AddComponent<BoostItemEffect>();
    }
}
