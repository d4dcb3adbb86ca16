/*
 * Flips the view by playing a rotation clip on the object named "Main Camera" for five seconds,
 * with five more per refresh. Finishing plays the rotate-back clip at normal speed; sleeping plays
 * it twenty times faster.
 */
using UnityEngine;

public class CamFlipEffect : AItemEffect
{
    private static float EFFECT_TIME = 5f;
    private static float time = 0;

    private GameObject main_camera;

    public override void OnStart()
    {
        main_camera = GameObject.Find("Main Camera");
        if (main_camera != null)
        {
            main_camera.animation.Play("FlipCamera_Rotation");
        }
        time = EFFECT_TIME;
    }

    public override void OnFinished()
    {
        time = 0;

        if (main_camera != null)
        {
            Debug.Log("Finish");
            // Speed is set back to 1 because Sleep may have left this clip at 20.
            main_camera.animation["FlipCamera_RotationBack"].speed = 1;
            main_camera.animation.Play("FlipCamera_RotationBack");
        }

        base.OnFinished();
    }

    public override void Sleep()
    {
        if (main_camera != null)
        {
            Debug.Log("Skleep");
            main_camera.animation["FlipCamera_RotationBack"].speed = 20;
            main_camera.animation.Play("FlipCamera_RotationBack");
        }

        time = 0;
        base.Sleep();
    }

    public override void Update()
    {
        // The countdown is static, so every instance shares it.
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
