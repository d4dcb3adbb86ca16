namespace Obdalio.Modules.Scene {
	// running comes first: a new module (default value) is not loading.
	public enum State {
		running,
		loading
	}
}
