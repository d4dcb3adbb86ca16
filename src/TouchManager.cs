using System;
using UnityEngine;

/// <summary>
/// Raises TouchInProgress each frame a touch moves; a mouse dragged with the left button held
/// counts as a touch.
/// </summary>
public class TouchManager : UnitySingleton<TouchManager> {
	public class Touch {
		public Vector2 deltaPosition;
	}

	public class TouchEventArgs : EventArgs {
		public Touch touch;
	}

	public event EventHandler TouchInProgress;

	private Vector3 lastMousePosition;

	void Update() {
		for (int i = 0; i < Input.touchCount; i++) {
			if (Input.GetTouch(i).deltaPosition != Vector2.zero)
				Raise(Input.GetTouch(i).deltaPosition);
		}
		if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && Input.mousePosition != lastMousePosition)
			Raise(Input.mousePosition - lastMousePosition);
		lastMousePosition = Input.mousePosition;
	}

	private void Raise(Vector2 delta) {
		if (TouchInProgress != null)
			TouchInProgress(this, new TouchEventArgs { touch = new Touch { deltaPosition = delta } });
	}
}
