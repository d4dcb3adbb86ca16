/*
 * Holds the editor position and camera target shared by the editor behaviours, and on start loads
 * the Level scene additively.
 */
using UnityEngine;

public class LevelEditor : MonoBehaviour
{
    public float level_y;
    public GameObject camera_target;
    public float level_x = 0.1f;
	void Start ()
    {
        Debug.Log("=========> Loading Level");
        Application.LoadLevelAdditive("Level");
    }
}
