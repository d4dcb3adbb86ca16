/*
 * Collects the VisualisationBehaviour components on this decoration object and its children when
 * it wakes.
 */
using UnityEngine;

public class DecorationBehaviour : MonoBehaviour {
	
	ObstacleTrigger obstacleTrigger = null;
	
	// Use this for initialization
	void Awake ()
	{
		VisualisationBehaviour[] children = GetComponentsInChildren<VisualisationBehaviour>();
		foreach(VisualisationBehaviour i in children)
		{
		}
	}
}
