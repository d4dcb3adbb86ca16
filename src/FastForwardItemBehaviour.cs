/*
 * Item behaviour whose activation adds a FastForwardEffect to the given object; it overrides
 * nothing else.
 */
using UnityEngine;

public class FastForwardItemBehaviour : ItemBehaviour
{
    public FastForwardItemBehaviour()
        : base()
    {
        
    }

    public override AItemEffect StartItemEffect(GameObject parent)
    {
        return parent.AddComponent<FastForwardEffect>();
    }
}
