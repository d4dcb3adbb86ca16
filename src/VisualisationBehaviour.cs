/*
 * Prepares a visible prefab part: it registers the part as its parent SliceBehaviour's
 * visualisation, gives it a default material from Resources, and adds an Animation with four named
 * clips that do not play on their own.
 */
using UnityEngine;

/// <summary>
/// Add in animation support
/// </summary>
public class VisualisationBehaviour : MaxBehaviour {
  /// <summary>
  /// Set up
  /// </summary>
  public override void SetupPrefab() {
    base.SetupPrefab();
    if (transform.parent != null) {
      SliceBehaviour sliceBehaviour = transform.parent.GetComponent<SliceBehaviour>();
      if (sliceBehaviour != null) {        
        sliceBehaviour.visualisation = gameObject;
      }
    }
    
    //default material
    GetComponent<MeshRenderer>().material = Resources.Load("Prefabs/Obstacles/Atlas1", typeof(Material)) as Material;

    //add animations
    gameObject.AddComponent<Animation>().AddClip(Resources.Load("Animations/Selected") as AnimationClip, "Selected");
    // AddComponent on the line above created the Animation, so these lookups find it; Play calls
    // must use these clip names.
    gameObject.GetComponent<Animation>().AddClip(Resources.Load("Animations/Unselected") as AnimationClip, "Unselected");
    gameObject.GetComponent<Animation>().AddClip(Resources.Load("Animations/CannotPlace") as AnimationClip, "CannotPlace");

    gameObject.GetComponent<Animation>().AddClip(Resources.Load("Animations/ItemWhobble") as AnimationClip, "ItemWhobble");    
    gameObject.GetComponent<Animation>().playAutomatically = false;
  }    
}
