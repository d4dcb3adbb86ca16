/*
 * Each LateUpdate, hands this object's rigidbody to a center-of-mass view for display.
 */
using UnityEngine;

public class RigidBodyViews : MonoBehaviour
{
    public CenterOfMassView centerOfMass;

    public void LateUpdate()
    {
        centerOfMass.Show(rigidbody);
    }
}
