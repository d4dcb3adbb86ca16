using System.Collections.Generic;

/// <summary>
/// The survival table: best first, at most PLACES entries.
/// </summary>
public class SurvivalHighscore {
	public const int PLACES = 10;

	public class Entry {
		public string playerName;
		public int score;
	}

	public List<Entry> entries = new List<Entry>();

	public int higestScore { get { return entries.Count > 0 ? entries[0].score : 0; } }

	/// <summary>
	/// 0 while the table has a free place.
	/// </summary>
	public int lowestScore { get { return entries.Count < PLACES ? 0 : entries[entries.Count - 1].score; } }

	public void AddEntry(string playerName, int score) {
		int i = entries.FindIndex(e => e.score < score);
		entries.Insert(i < 0 ? entries.Count : i, new Entry { playerName = playerName, score = score });
		if (entries.Count > PLACES)
			entries.RemoveAt(PLACES);
	}
}
