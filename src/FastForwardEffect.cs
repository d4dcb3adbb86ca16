/*
 * Timed fast forward: starting doubles Time.timeScale for ten seconds, refreshes add ten more, and
 * finishing or sleeping restores speed 1.
 */
using UnityEngine;

public class FastForwardEffect : AItemEffect
{
    private static float EFFECT_TIME = 10f;
    private static float time = 0;

    public override void OnStart()
    {
        Time.timeScale = 2;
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
        // Scaled deltaTime at speed 2 means the ten seconds pass in about five real seconds.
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
