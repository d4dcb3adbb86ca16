/*
 * Static helpers for finding scene objects, cleaning names, walking a GameObject's children
 * recursively and flattening vectors.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public static class UnityHelpers
{
	public static T FindObjectOfType<T>() where T : Object
	{
		// Null when no active object of T is in the scene, since FindObjectOfType then returns
		// null and the as-cast keeps it.
		return Object.FindObjectOfType(typeof(T)) as T;
	}

	/// <summary>
	/// Keeps what the editor's and level's routes take in a name: letters, digits, space and '_'.
	/// </summary>
	public static string Cleaned(string s)
	{
		return Regex.Replace(s, "[^A-Za-z0-9 _]", "");
	}

	public static void DestroyAllChildren(this GameObject go)
	{
		// Destroy takes effect after the current frame, so the children being walked here stay in
		// place during the loop.
		foreach (Transform child in go.transform)
			Object.Destroy(child.gameObject);
	}

	public static bool IsZero(Vector3 v)
	{
		return v == Vector3.zero;
	}

	public static void PlayAnimationRecursive(this GameObject go, string name)
	{
		// Objects without an Animation are skipped, but their children are still visited.
		if (go.animation != null)
			go.animation.Play(name);
		foreach (Transform child in go.transform)
			child.gameObject.PlayAnimationRecursive(name);
	}

	public static void SetLayerRecursive(this GameObject go, int layer)
	{
		go.layer = layer;
		foreach (Transform child in go.transform)
			child.gameObject.SetLayerRecursive(layer);
	}

	public static Vector2 xy(Vector3 v)
	{
		return new Vector2(v.x, v.y);
	}

	public static Vector3 z_zero(this Vector3 v)
	{
		// Only z is zeroed, e.g. (1, 2, 3) becomes (1, 2, 0).
		return new Vector3(v.x, v.y, 0);
	}
}
