/*
 * Set fills a table of windows, each a key-to-text map, and OnGUI stacks every line of every
 * window down the screen from y 10, 20 pixels apart.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the stats windows of StatsWindowExtensions, one line a key, for the current scene.
/// </summary>
public class StatsWindow : MonoBehaviour {
	private Dictionary<string, Dictionary<string, string>> windows = new Dictionary<string, Dictionary<string, string>>();

	public void Set(string window, string key, string value) {
		if (!windows.ContainsKey(window))
			windows[window] = new Dictionary<string, string>();
		// An empty value drops the key, but the window's map stays, even when it is left empty.
		if (value == string.Empty)
			windows[window].Remove(key);
		else
			windows[window][key] = value;
	}

	void OnGUI() {
		float y = 10;
		foreach (KeyValuePair<string, Dictionary<string, string>> window in windows) {
			foreach (KeyValuePair<string, string> line in window.Value) {
				// A line with an empty key shows its value alone.
				GUI.Label(new Rect(10, y, 600, 20), line.Key == string.Empty ? line.Value : line.Key + ": " + line.Value);
				y += 20;
			}
		}
	}
}
