using UnityEngine;

/// <summary>
/// The boards' texture holds the 14 boards as a 4 x 4 grid of tiles, Board01 at the bottom left,
/// row by row.
/// </summary>
public static class SkateboardTextureHelper {
	public enum SkateboardSkins {
		Board01, Board02, Board03, Board04, Board05, Board06, Board07,
		Board08, Board09, Board10, Board11, Board12, Board13, Board14
	}

	public static Vector2 GetUVOffsetOfSkin(SkateboardSkins skin) {
		return new Vector2((int) skin % 4 * 0.25f, (int) skin / 4 * 0.25f);
	}
}
