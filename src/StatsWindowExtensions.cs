/// <summary>
/// value.updateStats(key, window) shows "key: value" in the named window on screen; an empty value
/// takes the key off.
/// </summary>
public static class StatsWindowExtensions {
	public static void updateStats(this string value, string key, string window = "stats") {
		UnitySingleton<StatsWindow>.Instance.Set(window, key, value);
	}
}
