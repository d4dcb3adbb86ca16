using UnityEngine;

/// <summary>
/// The one instance of a MonoBehaviour: found in the scene, else made on an object of its own.
/// </summary>
public class UnitySingleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return instance;
		}
	}
}
