/*
 * Draws two separate on-screen notice lines. Their text, opacity and tilt are static, so any code
 * can post a line through Notify or Notify2 without a reference to the component. Each post resets
 * its line to full opacity with a random tilt of up to 4 degrees either way, and Update fades both
 * lines.
 */
using UnityEngine;

public class NotifyUserBehaviour : MonoBehaviour {
	
	public GUISkin gui_skin;
	
	private static string message = string.Empty;
	private static string message2 = string.Empty;
	
	private static float alpha;
	private static float angle;

	private static float alpha2;
	private static float angle2;

	void Start () {
	}
	
	void OnGUI() {
		
	    GUI.depth = -100;
	    GUI.skin = gui_skin;
	    GUIUtility.RotateAroundPivot(angle, new Vector2(0.5f*Screen.width, 0.5f*Screen.height-140));
	    GUI.color = new Color(1,1,1, alpha);
	    GUI.Label(new Rect(0,0,Screen.width,Screen.height), message, "notifyLabel");

	    // Both rotations use the same pivot, so the second label is turned by angle plus angle2.
	    GUIUtility.RotateAroundPivot(angle2, new Vector2(0.5f*Screen.width, 0.5f*Screen.height-140));
	    GUI.color = new Color(1,1,1, alpha2);
	    GUI.Label(new Rect(0,0,Screen.width,Screen.height), message2, "notifyLabel2");
	    
		GUI.color = Color.white;
	}
	
	void Update () {
		// Fades from 1 to 0 over about 3 real seconds, and holds while time stands still.
		if (Time.timeScale == 0) return;
		alpha -= (Time.deltaTime/(Time.timeScale * 3));
		alpha2 -= (Time.deltaTime/(Time.timeScale * 3));
	}

	public static void Notify (string message) {
	    NotifyUserBehaviour.message = message;
		alpha = 1;
	    angle = Random.Range(-4f, 4f);
	}
	
	public static void Notify2 (string message) {
	    message2 = message;
		alpha2 = 1;
	    angle2 = Random.Range(-4f, 4f);
	}	
}
