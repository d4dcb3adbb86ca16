/*
 * Menu controller that loads its Scene when executed and passes the request arguments to
 * OnSceneLoaded once that scene is ready.
 */
using UnityEngine;
using System;

using Obdalio.Modules.Menu;

namespace Obdalio.Modules.Scene {
	[Serializable]
	public abstract class MenuController : AController 
	{
		
		public abstract override string Path { get; }
		public abstract string Scene { get; }
		
		public abstract bool OnSceneLoaded (object[] args);
		
		public override ExecutionResult Execute (params object[] args) 
		{
			bool ok = App.Instance.Scene.Load(Scene, (object[] a) => { return OnSceneLoaded(a); }, args);
			// Returns Ok even when Load declines, for example while another load is still running.
			return ExecutionResult.Ok;
		}
	}
}
