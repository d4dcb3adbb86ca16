/*
 * Loads levels one at a time and runs a callback with stored arguments once the requested level
 * reports it has loaded. While a load is running, new requests return false. Asking for the level
 * already recorded as current skips loading.
 */
using UnityEngine;
using System.Collections.Generic;

using System;

namespace Obdalio.Modules.Scene {
	[System.Xml.Serialization.XmlType("SceneModule")]
	public class Module : AModule
	{
		private State currentState;
		
		private KeyValuePair<string, Func<object[], bool>> current;
		private object[] currentArgs;
		
		public State CurrentState { get { return currentState; } }
		
		public override string Name() { return "scene"; }
		
		public override void Init () { }
    	
    	public bool Load (string level, Func<object[], bool> callback, object[] args) 
    	{
			if(currentState == State.loading)
				return false;
			
			// For the last requested level, the callback runs at once and its own result is
			// returned.
			if(current.Key == level)
				return callback(args);
			
			current = new KeyValuePair<string, Func<object[], bool>>(level, callback);
			currentArgs = args;
			currentState = State.loading;
			
			Application.LoadLevel(level);
			return false;
		}
		
		public void OnLevelWasLoaded(int level)
		{
			// If a different level loads, the state stays at loading, so later Load calls keep
			// returning false.
			if(Application.loadedLevelName != current.Key) {
				Debug.LogWarning( "Unknown scene loaded: "+Application.loadedLevelName );
				return;
			}
			
			currentState = State.running;
			
			current.Value(currentArgs != null ? currentArgs : new object[0] );
		}
	}
}
