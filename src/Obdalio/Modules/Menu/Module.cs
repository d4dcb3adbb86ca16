using UnityEngine;
using System.Collections.Generic;
using System;

namespace Obdalio.Modules.Menu {
	
	[Serializable]
	public class Module : AModule {

		protected List<AController> controllers;

		public Module () {
			controllers = new List<AController> ();
		}

		/// <summary>
		/// Gets the name of this module.
		/// </summary>
		/// <returns>The name of this module.</returns>
		public override string Name() { return "menu"; }

		/// <summary>
		/// Sets or gets available controllers. They are registered in code, so the settings leave
		/// them out.
		/// </summary>
		/// <value>Availble controllers</value>
		[System.Xml.Serialization.XmlIgnore]
		public List<AController> Controllers {
			set { controllers = value; }
			get { return controllers; }
		}

		/// <summary>
		/// Initializes routing
		/// </summary>
		public override void Init () {
			foreach(AController controller in controllers) {
				controller.Init();
			}
		}

		/// <summary>
		/// Adds a controller.
		/// </summary>
		/// <returns>This.</returns>
		/// <param name="c">the controller</param>
		public Module Add (AController c) {
			controllers.Add (c);
			return this;
		}
		
		/// <summary>
		/// Forwards the specified request to every controller which asserts it.
		/// </summary>
		/// <param name="request">the relative path which identifies a controller</param>
		/// <param name="args">passed arguments</param>
		public ExecutionResult Execute (string request, params object[] args) 
		{
			ExecutionResult result = ExecutionResult.NotFound;
			foreach(AController controller in controllers) {
				// Every matching controller runs, not just the first; a null result means no
				// match.
				string[] conargs = PathRouter.match(request, controller.Path);
				if(conargs != null) {
					// Captured groups come first, followed by the caller's own arguments.
					List<object> totalargs = new List<object>(conargs);
					totalargs.AddRange(args);
					
					// When several controllers match, only the last one's result is kept, always
					// with Found set.
					result = ExecutionResult.Found | controller.Execute(totalargs.ToArray());
				}	
			}
			
			// NotFound carries no Found bit, so this only warns when no controller matched.
			if((result & ExecutionResult.Found) == 0) 
				Debug.LogWarning("No controller found that matches \""+request+"\"");
			
			return result;
		}
	}
	
	public static class AppExtMenu {
		public static Module MenuExtTest (this App app) {
			return App.Instance.Menu;
		}
	}
}
