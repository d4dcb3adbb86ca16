/*
 * A weather overlay that counts LifeTime down each frame and stops its particle emitter at zero
 * unless endless; IsEmitting reports emission, or false without an emitter.
 */
using UnityEngine;

public class WeatherEffectObject : MonoBehaviour {

    public bool endlessEffect = false;
    public float LifeTime = 1.0f;
    public WeatherEffectInstancer.WeatherEffects effectId = WeatherEffectInstancer.WeatherEffects.WFX_NONE;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

        if (endlessEffect) return;

        // Once emission stops nothing here restarts it, and AppendEffect only extends overlays
        // still emitting.
        LifeTime -= Time.deltaTime;

        if (LifeTime <= 0.0f)
        {
            ParticleEmitter emitter = gameObject.GetComponent<ParticleEmitter>();
            emitter.emit = false;
        }
	}

    public bool IsEmitting() {
        ParticleEmitter component = gameObject.GetComponent<ParticleEmitter>();
        if (component) return component.emit;
        return false;
    }
}
