/*
 * Outcome flags for a menu call: Found and Ok combine, NotFound is zero.
 */
using System;

namespace Obdalio.Modules.Menu {
	[Flags]
	public enum ExecutionResult {
		NotFound = 0,
		Found = 1,
		Ok = 2
	}
}
