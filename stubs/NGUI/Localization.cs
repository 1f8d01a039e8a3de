// Stand-in for NGUI's Localization: strings by key from the "Localization" CSV text asset.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	const string AssetName = "Localization";
	const string PrefsKey = "Language";

	static bool mLoaded;
	static string[] mLanguages = new string[0];
	static Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	static string mLanguage;
	static int mLanguageIndex = -1;

	/// <summary>
	/// The languages the CSV's first line names, after its KEY column.
	/// </summary>
	public static string[] knownLanguages
	{
		get
		{
			Load();
			return mLanguages;
		}
	}

	/// <summary>
	/// The language strings come from; kept in PlayerPrefs. Defaults to the first known language.
	/// </summary>
	public static string language
	{
		get
		{
			Load();
			if (mLanguage == null)
			{
				var saved = PlayerPrefs.GetString(PrefsKey, "");
				Select(System.Array.IndexOf(mLanguages, saved) >= 0 ? saved : (mLanguages.Length > 0 ? mLanguages[0] : ""));
			}
			return mLanguage;
		}
		set
		{
			Load();
			Select(value ?? "");
			PlayerPrefs.SetString(PrefsKey, mLanguage);
		}
	}

	/// <summary>
	/// The string for the key in the current language; the key itself when there is none.
	/// </summary>
	public static string Get(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return key;
		}
		var lang = language;
		string[] values;
		if (lang != null && mLanguageIndex >= 0 && mDictionary.TryGetValue(key, out values)
			&& mLanguageIndex < values.Length && !string.IsNullOrEmpty(values[mLanguageIndex]))
		{
			return values[mLanguageIndex];
		}
		return key;
	}

	static void Select(string lang)
	{
		mLanguage = lang;
		mLanguageIndex = System.Array.IndexOf(mLanguages, lang);
	}

	static void Load()
	{
		if (mLoaded)
		{
			return;
		}
		mLoaded = true;

		var asset = Resources.Load<TextAsset>(AssetName);
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			return;
		}

		var rows = ParseCsv(asset.text);
		if (rows.Count == 0 || rows[0].Count < 2)
		{
			return;
		}

		var header = rows[0];
		mLanguages = new string[header.Count - 1];
		for (var i = 1; i < header.Count; ++i)
		{
			mLanguages[i - 1] = header[i].Trim();
		}

		for (var r = 1; r < rows.Count; ++r)
		{
			var row = rows[r];
			if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
			{
				continue;
			}
			var values = new string[mLanguages.Length];
			for (var i = 1; i < row.Count && i <= mLanguages.Length; ++i)
			{
				values[i - 1] = row[i].Replace("\\n", "\n");
			}
			mDictionary[row[0].Trim()] = values;
		}
	}

	/// <summary>
	/// Splits CSV text into rows of fields. A quoted field may hold commas, line breaks and doubled
	/// quotes.
	/// </summary>
	static List<List<string>> ParseCsv(string text)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		var quoted = false;
		var any = false;

		for (var i = 0; i < text.Length; ++i)
		{
			var c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						++i;
					}
					else
					{
						quoted = false;
					}
				}
				else
				{
					field.Append(c);
				}
				continue;
			}

			if (c == '"')
			{
				quoted = true;
				any = true;
			}
			else if (c == ',')
			{
				row.Add(field.ToString());
				field.Length = 0;
				any = true;
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					++i;
				}
				if (any || field.Length > 0)
				{
					row.Add(field.ToString());
					rows.Add(row);
				}
				row = new List<string>();
				field.Length = 0;
				any = false;
			}
			else
			{
				field.Append(c);
				any = true;
			}
		}
		if (any || field.Length > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
