/*
 * Awards points: starting spawns a score counter for scoreValue, and each refresh raises a static
 * row bonus and shows a larger counter. Finishing or sleeping resets the bonus.
 */
using UnityEngine;

public class ExtraPointsEffect : AItemEffect
{
    private static float EFFECT_TIME = 0.5f;
    private static float time = 0;
    public int scoreValue = 100;

    public static int scoreRowBonus = 0;

    public override void OnStart()
    {
        Player player = UnityHelpers.FindObjectOfType<Player>();
        if (player != null)
        {
            player.SpawnSimpleScoreCounter(scoreValue);
        }

        scoreRowBonus = 0;
        time = EFFECT_TIME;
    }

    public override void OnFinished()
    {
        time = 0;
        scoreRowBonus = 0;
        base.OnFinished();
    }

    public override void Sleep()
    {
        time = 0;
        scoreRowBonus = 0;
        base.Sleep();
    }

    public override void Update()
    {
        time -= Time.deltaTime;
        base.Update();
    }

    protected override bool IsFinished()
    {
        return time <= 0f;
    }

    public override void OnRefreshEffect()
    {
        // With the default 100, the first refresh shows 200 and the next 300, as the bonus grows
        // by 100 each time.
        scoreRowBonus += scoreValue;

        Player player = UnityHelpers.FindObjectOfType<Player>();
        if (player != null)
        {
            player.SpawnSimpleScoreCounter(scoreValue + scoreRowBonus);
        }

        // Resets the half-second window rather than adding to it.
        time = EFFECT_TIME;
    }
}
