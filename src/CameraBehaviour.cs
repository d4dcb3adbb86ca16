/*
 * Sizes an orthographic camera so one world unit spans 100 screen pixels. It can also shift the
 * camera so the world origin sits at the screen's top-left corner, and it follows the device
 * between the two landscape orientations. Non-release builds get a debug panel with the scene
 * name, music state, preferred language and buttons that switch the I18n language.
 */
using UnityEngine;

public class CameraBehaviour : MonoBehaviour 
{
	public GameObject player = null;
	
	public bool origin_is_top_left;
	
	private void Start() 
	{
		// Calling LateUpdate here sizes and places the camera in Start, not only after the first
		// update.
		LateUpdate();
	}

  	private void LateUpdate() 
	{
		// Example: on a 768-pixel-high screen the size is 3.84, so the view spans 7.68 units
		// vertically.
		GetComponent<Camera>().orthographicSize = Screen.height/200f;
		if(origin_is_top_left)
			gameObject.transform.position = new Vector3(Screen.width/200f, -Screen.height/200f, gameObject.transform.position.z);
		
		if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeLeft) Screen.orientation = ScreenOrientation.LandscapeLeft;
		if(Input.deviceOrientation == DeviceOrientation.LandscapeRight && Screen.orientation != ScreenOrientation.LandscapeRight) Screen.orientation = ScreenOrientation.LandscapeRight;
  	}
	
	private void OnGUI()
	{
		// A lower depth draws on top, so this panel appears above GUI with higher depth, such as
		// the notices at -100.
		GUI.depth = -1000;
		if(!GlobalSettings.Instance.is_release_build) {
			GUI.Label( new Rect (Screen.width-90, Screen.height-160, 90, 20), Application.loadedLevelName);
			GUI.Button( new Rect (Screen.width-90, Screen.height-140, 90, 20), "ext. aud: " + MusicPlayerBehaviour.IsMusicPlaying());
			GUI.Button( new Rect (Screen.width-90, Screen.height-120, 90, 20), "pref lang: " + PlayerPrefs.GetString("PreferredLanguage"));
			if(GUI.Button( new Rect (Screen.width-90, Screen.height-100, 90, 20), "en")) I18n.Instance.language = SystemLanguage.English;
			if(GUI.Button( new Rect (Screen.width-90, Screen.height-80, 90, 20), "fr")) I18n.Instance.language = SystemLanguage.French;
			if(GUI.Button( new Rect (Screen.width-90, Screen.height-60, 90, 20), "it")) I18n.Instance.language = SystemLanguage.Italian;
			if(GUI.Button( new Rect (Screen.width-90, Screen.height-40, 90, 20), "de")) I18n.Instance.language = SystemLanguage.German;
			if(GUI.Button( new Rect (Screen.width-90, Screen.height-20, 90, 20), "es")) I18n.Instance.language = SystemLanguage.Spanish;
		}
	}
}
