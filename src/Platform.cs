using System.IO;
using UnityEngine;

/// <summary>
/// Where the player's files are kept, and the system's language.
/// </summary>
public class Platform : Singleton<Platform> {
	public string writePath = Application.persistentDataPath;

	public static SystemLanguage systemLanguage { get { return Application.systemLanguage; } }

	/// <summary>
	/// Throws FileNotFoundException or DirectoryNotFoundException when the file or its folder is
	/// missing.
	/// </summary>
	public string LoadTextFileFromWritePath(string path, bool unused) {
		return File.ReadAllText(Path.Combine(writePath, path));
	}
}
