// Stands in for NGUI's Localization: Get(key) gives the key's text in the current language. The
// game's keys are its Chinese texts and no localization file ships, so the language is Chinese and
// each text is its key.
public static class Localization
{
	public static string language { get { return "Chinese"; } }

	public static string Get(string key) { return key; }
}
