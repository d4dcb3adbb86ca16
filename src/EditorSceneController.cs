/*
 * Routes "/editor/new/<name>/<CITY>" and "/editor/load/<name>" to the "Editor" scene. It stores
 * the command and level name in static fields for the editor to read. The city enum is parsed only
 * for "new"; otherwise city keeps its previous value.
 */
using UnityEngine;
using Obdalio.Modules.Scene;

public class EditorSceneController : Obdalio.Modules.Scene.MenuController {
	public static string command = string.Empty;
	public static string level_name = string.Empty;
	
	public static Models.Level.eCity city;
	
	override public string Path {
		get { return "/editor/((new)/([ A-Za-z0-9/_]+)/([A-Z_]+)|(load)/([ A-Za-z0-9/_]+))"; }
	}

	override public string Scene {
		get { return "Editor"; }
	}
	
	override public bool OnSceneLoaded(object[] args) {
		int i = 0;
		foreach (string arg in args) {
			StatsWindowExtensions.updateStats(arg, "Argument " + i++);
		}
		
		command = (string) args[1];
		level_name = (string) args[2];
		if(command == "new")
			city = (Models.Level.eCity) System.Enum.Parse(typeof(Models.Level.eCity), (string) args[3]);
		
		return true;
	}
	
	override public void Init() {

	}
}
