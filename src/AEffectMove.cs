/*
 * Base for moves that switch the skater's effect parts on with probability chance.
 */
using UnityEngine;

public abstract class AEffectMove :
    AMove

{
    public float chance = 0.5f;
}
