/// <summary>
/// A text in the chosen language, or the text itself when it has no translation.
/// </summary>
public static class Localize_ {
	public static string Localize(string s) {
		return Singleton<I18n>.Instance.HasTranslation(s) ? Singleton<I18n>.Instance.GetText(s) : s;
	}
}
