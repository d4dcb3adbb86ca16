/*
 * Makes the skater hover for 2.5 seconds, plus 2.5 per refresh. Starting removes control and shows
 * the jet pack. Each physics step pushes the skater forward and eases it toward a bobbing height
 * above the last ground hit. Finishing or sleeping restores control and hides the jet pack.
 */
using UnityEngine;

public class FloatEffect : AItemEffect
{
    private static float EFFECT_TIME = 2.5f;
    private static float time = 0;
    public float wobbleSpeedMultiplier = 7f;
    public float wobbleVerticalRange = 2f;
    public float height = 4f;

    private Vector3 lastHit = Vector3.zero;

    private RigidSkater skater;

    public override void OnStart()
    {
        skater = UnityHelpers.FindObjectOfType<RigidSkater>();
        skater.controllable = false;
        time = EFFECT_TIME;
        UnityHelpers.FindObjectOfType<Player>().jet_pack.SetActiveRecursively(true);
    }

    public override void OnFinished()
    {
        time = 0;
        if (skater != null)
        {
            skater.controllable = true;
        }
        base.OnFinished();
        UnityHelpers.FindObjectOfType<Player>().jet_pack.SetActiveRecursively(false);
    }

    public override void Sleep()
    {
        time = 0;
        if (skater != null)
        {
            skater.controllable = true;
        }
        base.Sleep();
        UnityHelpers.FindObjectOfType<Player>().jet_pack.SetActiveRecursively(false);
    }

    public override void Update()
    {
        time -= Time.deltaTime;
        base.Update();
    }

    public void FixedUpdate()
    {
        if (skater == null) return;

        // Gains 0.025 in x speed every physics step while y and z speed are zeroed, leaving height
        // to the position code below.
        skater.Velocity = new Vector3(skater.Velocity.x + 0.025f, 0, 0);

        RaycastHit curRaycastHit = new RaycastHit();
        Physics.Raycast(skater.transform.position, Vector3.down, out curRaycastHit);
        // A ray that hits nothing leaves the point at zero, so the last real ground height is kept
        // instead.
        if (!UnityHelpers.IsZero(curRaycastHit.point))
        {
            lastHit = curRaycastHit.point;
        }

        // With defaults the target swings 2 units either side of 4 above ground, about 1.1 cycles
        // per second (7 / 2π).
        float wobbling = wobbleVerticalRange * Mathf.Sin(Time.fixedTime * wobbleSpeedMultiplier);
        Vector3 conPos = new Vector3(skater.transform.position.x, lastHit.y + height + wobbling, skater.transform.position.z);
        // Moves only a fraction equal to the physics step length toward the target each step,
        // smoothing height changes.
        conPos = Vector3.Lerp(skater.transform.position, conPos, Time.fixedDeltaTime);
        skater.transform.position = conPos;
    }

    protected override bool IsFinished()
    {
        return time <= 0f;
    }

    public override void OnRefreshEffect()
    {
        time += EFFECT_TIME;
    }
}
