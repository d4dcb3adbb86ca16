/*
 * When started, finds the scene's weather instancer and appends the chosen weather for five
 * seconds, extending a running overlay of that kind or creating one.
 */
using UnityEngine;

public class AmbientEffect : AItemEffect
{
    public WeatherEffectInstancer.WeatherEffects effect = WeatherEffectInstancer.WeatherEffects.WFX_NONE;

    WeatherEffectInstancer weather = null;
    private static float EFFECT_TIME = 5f;

    public override void OnStart()
    {
        weather = UnityHelpers.FindObjectOfType<WeatherEffectInstancer>();
        if (weather != null)
        {
            weather.AppendEffect(effect, true, EFFECT_TIME, false); 
        }
    }
}
