/*
 * Caches the object's ASkater on wake and holds time-scale tuning values; its Update is empty.
 */
using UnityEngine;

public class BulletTimeBehaviour : MonoBehaviour {
    
    private ASkater skater;

    public float scaleStiffness = 25;
    public float grindTimeScale = 0.5f;
    public float jumpTimeScale = 0.7f;

    public void Awake() {
        skater = gameObject.GetComponent<ASkater>();
    }

    public void Update() {
    }
}
