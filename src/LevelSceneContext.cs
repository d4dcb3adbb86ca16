/*
 * Snaps the follower camera straight to its target when the level scene starts.
 */
using UnityEngine;
using Obdalio.Modules.Scene;

public class LevelSceneContext : Obdalio.Modules.Scene.Context {

    public void Start() {
        UnityHelpers.FindObjectOfType<FollowerCam>().SnapToTarget();
    }
}
