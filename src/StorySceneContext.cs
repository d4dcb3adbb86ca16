/*
 * Finds the WorldMap when the story scene starts and calls Show on it.
 */
using UnityEngine;
using Obdalio.Modules.Scene;

/// <summary>
/// Initializes the StoryScene
/// </summary>
public class StorySceneContext : Obdalio.Modules.Scene.Context {

    public void Start() {
        WorldMap worldMap = (WorldMap) FindObjectOfType(typeof(WorldMap));
        worldMap.Show();
    }
}
