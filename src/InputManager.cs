using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's named buttons together with the on-screen ones (buttons). An on-screen press
/// read by GetButtonDown counts once.
/// </summary>
public class InputManager : Singleton<InputManager> {
	public Dictionary<string, bool> buttons = new Dictionary<string, bool>();

	public bool GetButton(string name) {
		bool held;
		return (buttons.TryGetValue(name, out held) && held) || Input.GetButton(name);
	}

	public bool GetButtonDown(string name) {
		bool held;
		if (buttons.TryGetValue(name, out held) && held) {
			buttons[name] = false;
			return true;
		}
		return Input.GetButtonDown(name);
	}

	public bool GetButtonUp(string name) {
		return Input.GetButtonUp(name);
	}
}
