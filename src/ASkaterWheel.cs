/*
 * Base for wheel components that report whether they touch the ground.
 */
using UnityEngine;

public abstract class ASkaterWheel :
    MonoBehaviour
{
    public abstract bool IsOnGround
    {
        get;
    }
}
