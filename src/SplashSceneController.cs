/*
 * Maps "/splash" to the "Splash" scene. Once the scene loads, it plays the default animation of
 * the object named "Splash" and ignores the route arguments.
 */
using UnityEngine;
using Obdalio.Modules.Scene;

[System.Serializable]
public class SplashSceneController : Obdalio.Modules.Scene.MenuController {

	public override string Path {
		get { return "/splash"; }
	}

	public override string Scene {
		get { return "Splash"; }
	}
	
	public override bool OnSceneLoaded(object[] args) {
		GameObject splash = GameObject.Find("Splash");
		splash.animation.Play();

		return true;
	}
	
	public override void Init() {
		
	}
}
