/*
 * Fits the camera to the screen depending on the loaded scene. In the scene named "Level" it uses
 * the full viewport and clears the forced aspect ratio. Anywhere else it forces 4:3, letterboxes
 * or pillarboxes the viewport, and adds a black background camera.
 */
using UnityEngine;
using Obdalio.GUI;
using Obdalio.Util;

[ExecuteInEditMode]
public class BoxedCam : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {

        if (Application.loadedLevelName == "Level")
        {
            camera.rect = new Rect(0, 0, 1, 1);
            ScreenUtil.force_aspect_ratio = 0f;
        }
        else
        {
            ScreenUtil.force_aspect_ratio = 4f / 3f;
            AddBoxes();
            CreateClearCam();
        }
	}
	
	private void AddBoxes(){
		float desiredRatio = 4f / 3f;
		// For example, at 1280x720 the ratio is 1.778, and 1.778 / 1.333 gives 1.333, so the
		// pillarbox branch uses width 0.75 centred at x 0.125.
		float currentRatio = (float) Screen.width/Screen.height;
		float scaleHeight = currentRatio / desiredRatio;
		
		Camera cam = GetComponent<Camera>();
	
		if (scaleHeight < 1.0f) {
			Rect rect = cam.rect;
			
			rect.width = 1.0f;
			rect.height = scaleHeight;
			rect.x = 0;
			rect.y = (1.0f - scaleHeight) / 2.0f;
			cam.rect = rect;
		} else {
			// add pillarbox
			float scalewidth = 1.0f / scaleHeight;
			
			Rect rect = cam.rect;

			rect.width = scalewidth;
			rect.height = 1.0f;
			rect.x = (1.0f - scalewidth) / 2.0f;
			rect.y = 0;
			cam.rect = rect;
		}
		
		cam.backgroundColor = Color.black;
	}

    //http://forum.unity3d.com/threads/13220-Camera-clear-flags-problems
    private void CreateClearCam()
    {
        // Creates at most one solid black camera at depth -10000 so it renders first and fills the
        // area outside the boxed viewport; the name lookup prevents duplicates.
        if (GameObject.Find("ClearCam") == null)
        {
            GameObject clearCam = new GameObject("ClearCam");
            clearCam.AddComponent<Camera>();
            clearCam.camera.backgroundColor = Color.black;
            clearCam.camera.clearFlags = CameraClearFlags.SolidColor;
            clearCam.camera.depth = -10000;
        }
    }
}
