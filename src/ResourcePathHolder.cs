using UnityEngine;

/// <summary>
/// Holds the path to an object in the resources directory.
/// </summary>
public class ResourcePathHolder : MonoBehaviour {
  /// <summary>
  /// the path to this resource. set when loading a slice and then used
  /// when saving a level.
  /// </summary>
  public string resource_path = string.Empty;
}
