using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the chosen language, from Resources/translations/English (French, ...):
/// one line a text, the key, a tab, the text.
/// </summary>
public class I18n : Singleton<I18n> {
	public static RuntimePlatform platform_hack_mac;
	public static SystemLanguage system_language;

	private SystemLanguage current;
	private Dictionary<string, string> texts = new Dictionary<string, string>();

	/// <summary>
	/// Setting it loads that language's texts and keeps it as the preferred language.
	/// </summary>
	public SystemLanguage language {
		get { return current; }
		set {
			PlayerPrefs.SetString("PreferredLanguage", value.ToString());
			PlayerPrefs.Save();
			Load(value);
		}
	}

	private void Load(SystemLanguage value) {
		current = value;
		texts.Clear();
		TextAsset file = Resources.Load("translations/" + value) as TextAsset;
		if (file != null) {
			foreach (string line in file.text.Split('\n')) {
				string[] pair = line.TrimEnd('\r').Split('\t');
				if (pair.Length == 2)
					texts[pair[0]] = pair[1];
			}
		}
	}

	/// <summary>
	/// The kept preference, else the system language when translated, else English.
	/// </summary>
	public SystemLanguage GetDefaultLanguage() {
		if (PlayerPrefs.HasKey("PreferredLanguage"))
			Load((SystemLanguage) System.Enum.Parse(typeof(SystemLanguage), PlayerPrefs.GetString("PreferredLanguage")));
		else if (Resources.Load("translations/" + system_language) != null)
			Load(system_language);
		else
			Load(SystemLanguage.English);
		return language;
	}

	public bool HasTranslation(string s) {
		return s != null && texts.ContainsKey(s);
	}

	public string GetText(string s) {
		return texts[s];
	}
}
