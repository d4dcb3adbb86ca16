/*
 * Keeps one entry per level name in a list searched in order. The setters create an entry on first
 * use. The getters never add one: for an unknown level they read a blank entry, with score 0, time
 * 0 and not perfect. Perfect can be set but never cleared.
 */
using System.Collections.Generic;

/// <summary>
/// Best score, best time and perfect mark per level name.
/// </summary>
public class Highscore {
	public class LevelEntry {
		public string level;
		public int score;
		public float time;
		public bool perfect;
	}

	public List<LevelEntry> entries = new List<LevelEntry>();

	private LevelEntry Get(string level) {
		LevelEntry entry = entries.Find(e => e.level == level);
		if (entry == null)
			entries.Add(entry = new LevelEntry { level = level });
		return entry;
	}

	private LevelEntry Find(string level) {
		return entries.Find(e => e.level == level) ?? new LevelEntry();
	}

	public int GetScore(string level) { return Find(level).score; }
	public void SetScore(string level, int score) { Get(level).score = score; }
	public float GetTime(string level) { return Find(level).time; }
	public void SetTime(string level, float time) { Get(level).time = time; }
	public bool IsPerfect(string level) { return Find(level).perfect; }
	public void SetPerfect(string level) { Get(level).perfect = true; }
}
