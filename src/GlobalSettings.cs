/*
 * Keeps the player's settings, board and progress in one Data object, read from settings.xml when
 * the singleton is made and written back whole by SaveScore. Each setter, and UnlockBoard, saves
 * at once. The highscore object is handed out without a save, so changes made to it reach the file
 * only at the next save.
 */
using System.IO;

/// <summary>
/// The player's settings, board, campaign progress and scores, kept in settings.xml under the
/// write path. Campaign progress is major * 100 + minor.
/// </summary>
public class GlobalSettings : Singleton<GlobalSettings> {
	public static bool application_is_editor;

	public bool is_release_build { get { return !application_is_editor; } }

	public class Data {
		public float sfx_volume = 1;
		public float music_volume = 1;
		public int board;
		/// <summary>
		/// A bit mask: bit i set means board i is unlocked, so the starting 1 unlocks board 0 only,
		/// and unlocking board 2 makes it 5.
		/// </summary>
		public int unlocked_boards = 1;
		public int campaign_levelprogress;
		public Highscore highscore = new Highscore();
		public SurvivalHighscore survival_highscore = new SurvivalHighscore();
	}

	private Data data = File.Exists(Path.Combine(Platform.Instance.writePath, "settings.xml")) ? Serializer.LoadXml<Data>("settings") : new Data();

	public float sfx_volume { get { return data.sfx_volume; } set { data.sfx_volume = value; SaveScore(); } }
	public float music_volume { get { return data.music_volume; } set { data.music_volume = value; SaveScore(); } }
	public int board { get { return data.board; } set { data.board = value; SaveScore(); } }
	public int campaign_levelprogress { get { return data.campaign_levelprogress; } set { data.campaign_levelprogress = value; SaveScore(); } }
	public Highscore highscore { get { return data.highscore; } }
	public SurvivalHighscore survival_highscore { get { return data.survival_highscore; } set { data.survival_highscore = value; SaveScore(); } }

	public bool IsBoardUnlocked(int i) {
		return (data.unlocked_boards & 1 << i) != 0;
	}

	public void UnlockBoard(int i) {
		data.unlocked_boards |= 1 << i;
		SaveScore();
	}

	/// <summary>
	/// Progress 203 gives major 2 here and minor 3 below.
	/// </summary>
	public int GetMajorLevelNumber(int progress) {
		return progress / 100;
	}

	public int GetMinorLevelNumber(int progress) {
		return progress % 100;
	}

	public void SaveScore() {
		Serializer.SaveXml<Data>(data, "settings");
	}
}
