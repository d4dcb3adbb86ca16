/*
 * Marks an object the camera can follow and holds its framing settings: height offset, distance
 * limits and velocity look-ahead caps. Each instance adds itself to a static dictionary under name
 * plus instance ID on wake and removes itself on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class CamTarget : MonoBehaviour {

    public static Dictionary<string, CamTarget> registry = new Dictionary<string, CamTarget>();

    public float heightOffset;
    public string id = string.Empty;

    // Distance settings 
    public float distanceModifier = 1f;
    public float minDistance = 5f;
    public float defaultDistance = 10f;
    public float maxDistance = 20f;

    // Velocity look ahead
    public float velocityLookAhead = 1f;
    public Vector3 maxLookAhead = new Vector3(5f, 3f, 0f);

    public void Awake() {
        id = name + GetInstanceID();
        if (registry.ContainsKey(id)) {
            throw new UnityException("ID already in registry");
        }
        registry.Add(id, this);
    }

    public void OnDestroy() {
       registry.Remove(id);
    }
}
