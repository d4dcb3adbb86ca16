/*
 * Creates and manages weather overlays as children of this object. StartEffect loads the rain or
 * snow prefab, sets its lifetime and endless flag, puts it on the Overlays layer and parents it
 * here. AppendEffect extends a running overlay of the same kind or starts one. StopAllEffects
 * destroys every child overlay. A test_effect other than none starts an endless overlay.
 */
using UnityEngine;

public class WeatherEffectInstancer : MonoBehaviour {

    public enum WeatherEffects : int
    {
        WFX_RAIN = 0x00000000,
        WFX_SNOW = 0x00000001,
        WFX_NONE = 0x00000002
    }

    public WeatherEffects test_effect = WeatherEffects.WFX_NONE;

    public WeatherEffects GetActiveEffect() {
        return WeatherEffects.WFX_NONE;
    }
    
	// Use this for initialization
	void Start () {
        if (test_effect != WeatherEffects.WFX_NONE) {
            StartEffect(test_effect, 0.0f, true);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public GameObject StartEffect(WeatherEffects newEffect, float lifeTime, bool endless)
    {
        // Stays null for WFX_NONE, so that case creates nothing and returns null.
        GameObject weatherObject = null;

        switch (newEffect)
        {
            case WeatherEffects.WFX_RAIN:
                    weatherObject = Instantiate(Resources.Load("Prefabs/Overlays/RainEffectPrefab")) as GameObject;
                break;

            case WeatherEffects.WFX_SNOW:
                    weatherObject = Instantiate(Resources.Load("Prefabs/Overlays/SnowEffectPrefab")) as GameObject;
                break;
        }        

        if (weatherObject != null)
        {
            WeatherEffectObject weoComponent = weatherObject.GetComponent<WeatherEffectObject>();
            
            if(weoComponent != null) {
                // Lifetime and endless flag are applied only if the prefab carries a
                // WeatherEffectObject.
                weoComponent.LifeTime = lifeTime;
                weoComponent.endlessEffect = endless;
            }

            weatherObject.gameObject.layer = LayerMask.NameToLayer("Overlays");
            weatherObject.transform.parent = gameObject.transform;
        }

        return weatherObject;
    }

    public void AppendEffect(WeatherEffects effect, bool createNewIfNotFound, float lifeTime, bool endless)
    {
        // GetComponentsInChildren also checks this object itself.
        WeatherEffectObject[] eff = gameObject.GetComponentsInChildren<WeatherEffectObject>();
        bool wasAlreadyRunning = false;
        if (eff == null || eff.Length == 0)
        {
            if (createNewIfNotFound) StartEffect(effect, lifeTime, endless);
        }
        else
        {
            foreach (WeatherEffectObject obj in eff)
            {
                // Matches on the overlay's own effectId, which StartEffect never sets, so each
                // prefab must carry the right id; stopped overlays are skipped.
                if (obj.effectId == effect)
                {
                    if (obj.IsEmitting())
                    {
                        wasAlreadyRunning = true;
                        // An overlay with 1 s left gets 5 s appended to reach 6 s; only the first
                        // emitting match is extended.
                        obj.LifeTime += lifeTime;
                        break;
                    }
                }
            }

            if (!wasAlreadyRunning && createNewIfNotFound)
            {
                StartEffect(effect, lifeTime, endless);
            }
        }
    }

    
    public void StopAllEffects()
    {
        WeatherEffectObject[] eff = gameObject.GetComponentsInChildren<WeatherEffectObject>();

        if (eff != null)
        {
            foreach (WeatherEffectObject obj in eff)
            {
                // Destroys the whole overlay object, not just the component.
                Destroy(obj.gameObject);
            }
        }
    }
}
