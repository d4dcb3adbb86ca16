/*
 * Shows the garage introduction text in the stats window when the scene starts.
 */
using UnityEngine;
using Obdalio.Modules.Scene;

public class GarageSceneContext : Obdalio.Modules.Scene.Context {

    public void Start() {
		StatsWindowExtensions.updateStats("In the Garage Emily and her board can be customized.", string.Empty, "info");
    }
}
