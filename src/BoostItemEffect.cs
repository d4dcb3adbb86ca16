/*
 * On start, finds the scene's rigid skater and adds a mass-independent velocity change of 8 on x
 * and 1 on y.
 */
using UnityEngine;

public class BoostItemEffect : AItemEffect
{
    private RigidSkater skater;

    public override void OnStart()
    {
        skater = UnityHelpers.FindObjectOfType<RigidSkater>();
        if (skater != null)
        {
            skater.rigidbody.AddForce(8f, 1f, 0f, ForceMode.VelocityChange);
        }
    }
}
