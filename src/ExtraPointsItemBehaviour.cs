/*
 * Item behaviour that sets triggerOnce in its constructor and adds an ExtraPointsEffect to the
 * given object on activation.
 */
using UnityEngine;

public class ExtraPointsItemBehaviour : ItemBehaviour
{
    private ExtraPointsItemBehaviour()
        : base()
    {
        triggerOnce = true;
    }

    public override AItemEffect StartItemEffect(GameObject parent)
    {
        return parent.AddComponent<ExtraPointsEffect>();
    }
}
