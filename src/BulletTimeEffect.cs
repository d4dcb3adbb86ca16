/*
 * Timed slow motion: starting halves Time.timeScale for 2.5 seconds, each refresh adds 2.5 more,
 * and finishing or sleeping restores speed 1.
 */
using UnityEngine;

public class BulletTimeEffect : AItemEffect
{
    private static float EFFECT_TIME = 2.5f;
    private static float time = 0;

    public override void OnStart()
    {
        Time.timeScale = 0.5f;
        time = EFFECT_TIME;
    }


    public override void OnFinished()
    {
        Time.timeScale = 1;
        time = 0;
        base.OnFinished();
    }

    public override void Sleep()
    {
        Time.timeScale = 1;
        time = 0;
        base.Sleep();
    }

    public override void Update()
    {
        // Time.deltaTime is scaled, so at 0.5 the 2.5-second budget lasts about 5 real seconds.
        time -= Time.deltaTime;
        base.Update();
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
