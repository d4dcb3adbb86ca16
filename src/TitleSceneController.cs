/*
 * Maps the root path "/" to the Title scene; loading always succeeds and Init does nothing.
 */
using UnityEngine;
using Obdalio.Modules.Scene;

[System.Serializable]
public class TitleSceneController : Obdalio.Modules.Scene.MenuController {

	public override string Path {
		get { return "/"; }
	}

	public override string Scene {
		get { return "Title"; }
	}
	
	public override bool OnSceneLoaded(object[] args) {
		return true;
	}
	
	public override void Init() {
		
	}
}
