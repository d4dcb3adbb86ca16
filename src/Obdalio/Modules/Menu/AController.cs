/*
 * Base for menu routes: Path is the regular expression a request must match in full, Execute
 * handles a match, and Init prepares the controller.
 */
using UnityEngine;
using System;

namespace Obdalio.Modules.Menu {
	[Serializable]
	public abstract class AController {
		
		public abstract string Path { get; }
		public abstract ExecutionResult Execute(params object[] args);

		public abstract void Init ();
	}
}
