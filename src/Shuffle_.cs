using UnityEngine;
using System.Collections.Generic;

public static class Shuffle_
{
	public static void Assert(bool condition, string message)
	{
		if (!condition) {
			Debug.LogError(message);
			throw new System.Exception(message);
		}
	}

	public static string FormatAsTime(float seconds)
	{
		int s = (int)seconds;
		return string.Format("{0:00}:{1:00}", s / 60, s % 60);
	}

	/// <summary>
	/// Shuffles in place with the engine's Random, so a seeded run repeats.
	/// </summary>
	public static void Shuffle<T>(IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--) {
			int j = Random.Range(0, i + 1);
			T t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
	}
}
