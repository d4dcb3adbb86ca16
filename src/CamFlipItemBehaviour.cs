/*
 * Item behaviour for the camera flip: plays its own sound, shows a German pickup message, and adds
 * a CamFlipEffect to the given object on activation.
 */
using UnityEngine;

public class CamFlipItemBehaviour : ItemBehaviour
{
    public CamFlipItemBehaviour()
        : base()
    {

    }
    public override MusicPlayerBehaviour.eSFXId SoundEffect()
    {
        return MusicPlayerBehaviour.eSFXId.ITEM_CAMFLIP;
    }

    public override string CollectMessage()
    {
        return "Die Welt dreht sich";
    }

    public override AItemEffect StartItemEffect(GameObject parent)
    {
        return parent.AddComponent<CamFlipEffect>();
    }
}
