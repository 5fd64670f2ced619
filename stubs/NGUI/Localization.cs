// Stands in for NGUI's Localization: Get(key) gives the key's text in the current language from the
// localization file (Resources "Localization", CSV: a "KEY,Language1,..." header, then a row a key),
// else the key itself. The game's keys are its Chinese texts, so without a file the language is Chinese.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static TextAsset s_loaded;
	static string[] s_languages = new string[0];
	static readonly Dictionary<string, string[]> s_texts = new Dictionary<string, string[]>();

	/// <summary>The chosen language (saved as the "Language" preference), else the file's first, else Chinese.</summary>
	public static string language
	{
		get
		{
			Load();
			return PlayerPrefs.GetString("Language", s_languages.Length > 1 ? s_languages[1] : "Chinese");
		}
		set { PlayerPrefs.SetString("Language", value); }
	}

	public static string Get(string key)
	{
		Load();
		int column = Array.IndexOf(s_languages, language);
		if (column > 0 && s_texts.TryGetValue(key, out string[] row) && column < row.Length && row[column].Length > 0)
			return row[column];
		return key;
	}

	static void Load()
	{
		TextAsset file = Resources.Load<TextAsset>("Localization");
		if (ReferenceEquals(file, s_loaded)) return;
		s_loaded = file;
		s_texts.Clear();
		s_languages = new string[0];
		if (file == null) return;
		string[] lines = file.text.Split('\n');
		for (int i = 0; i < lines.Length; i++)
		{
			string[] fields = SplitCsv(lines[i].TrimEnd('\r'));
			if (i == 0) s_languages = fields;
			else if (fields[0].Length > 0) s_texts[fields[0]] = fields;
		}
	}

	/// <summary>Comma separated fields; a quoted field may hold commas and doubled quotes.</summary>
	static string[] SplitCsv(string line)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c != '"') field.Append(c);
				else if (i + 1 < line.Length && line[i + 1] == '"') field.Append(line[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',')
			{
				fields.Add(field.ToString());
				field.Clear();
			}
			else field.Append(c);
		}
		fields.Add(field.ToString());
		return fields.ToArray();
	}
}
