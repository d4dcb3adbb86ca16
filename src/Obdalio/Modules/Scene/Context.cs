/*
 * Forwards Unity's level-loaded message to the app's scene module, when one exists.
 */
using UnityEngine;

namespace Obdalio.Modules.Scene {
	public class Context : MonoBehaviour
	{
    	public void OnLevelWasLoaded(int level)
    	{
	        if(App.Instance.Scene != null)
	            App.Instance.Scene.OnLevelWasLoaded(level);
	    }
	}
}
