/*
 * Maps the "/garage" route to the "Garage" scene. On load it writes each route argument to the
 * stats window as "Argument n" and returns true.
 */
using UnityEngine;
using Obdalio.Modules.Scene;

public class GarageSceneController : Obdalio.Modules.Scene.MenuController {

    override public string Path {
        get { return "/garage"; }
    }

    override public string Scene {
        get { return "Garage"; }
    }

    override public bool OnSceneLoaded(object[] args) {
        int i = 0;
        foreach (string arg in args) {
			StatsWindowExtensions.updateStats(arg, "Argument " + i++);
        }

        return true;
    }

    override public void Init() {
        
    }
}
