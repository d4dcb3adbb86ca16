/*
 * Shows a countdown in the stats window once per second, from 9 down to 1, because of the
 * pre-decrement from 10. It then clears both fields and returns to the root menu route "/".
 */
using UnityEngine;
using System.Collections;
using Obdalio.Modules.Scene;

public class EditorSceneContext : Obdalio.Modules.Scene.Context {
	private IEnumerator WaitAndSpawnTitle() {
		int secondsLeft = 10; 
		while(--secondsLeft > 0)
		{
			StatsWindowExtensions.updateStats(secondsLeft.ToString(), "Back in", "info");
			yield return new WaitForSeconds(1);
		} 
		
		StatsWindowExtensions.updateStats(string.Empty,"Back in", "info");
		StatsWindowExtensions.updateStats(string.Empty, string.Empty, "info");
		Obdalio.App.Instance.Menu.Execute("/");    
	}
}
