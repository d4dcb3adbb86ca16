/*
 * Item behaviour that carries a weather choice. Rain and snow each get their own sound and German
 * pickup text. Any other value falls back to the generic sound and empty text. On activation it
 * attaches an AmbientEffect that uses the same weather.
 */
using UnityEngine;

public class AmbientItemBehaviour : ItemBehaviour
{
    public WeatherEffectInstancer.WeatherEffects effect = WeatherEffectInstancer.WeatherEffects.WFX_NONE;

    public override MusicPlayerBehaviour.eSFXId SoundEffect()
    {
        switch (effect)
        {
            case WeatherEffectInstancer.WeatherEffects.WFX_RAIN:
                return MusicPlayerBehaviour.eSFXId.ITEM_RAIN;
            case WeatherEffectInstancer.WeatherEffects.WFX_SNOW:
                return MusicPlayerBehaviour.eSFXId.ITEM_SNOW;
            default:
                return MusicPlayerBehaviour.eSFXId.ITEM_GENERIC;
        }
    }

    public override string CollectMessage()
    {
        switch (effect)
        {
            case WeatherEffectInstancer.WeatherEffects.WFX_RAIN:
                return "Es regnet!";
            case WeatherEffectInstancer.WeatherEffects.WFX_SNOW:
                return "Es schneit!";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Copies the weather choice onto the new component, which otherwise starts at WFX_NONE.
    /// </summary>
    public override AItemEffect StartItemEffect(GameObject parent)
    {
        AmbientEffect ae = parent.AddComponent<AmbientEffect>();
        ae.effect = effect;
        return ae;
    }
}
