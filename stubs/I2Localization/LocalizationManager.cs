// Stand-in for I2 Localization: the current language and term lookup from the game's terms file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	/// <summary>
	/// Reads Data/Localization.csv beside the program on first use: a header "Key,English,Russian,..."
	/// then one row a term. The current language is kept in PlayerPrefs, so it survives a restart;
	/// English (the first language) until one is chosen.
	/// </summary>
	public static class LocalizationManager
	{
		const string LanguagePrefsKey = "I2 Language";

		static readonly Dictionary<string, string> CodesByName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "English", "en" }, { "Russian", "ru" }, { "Japanese", "ja" }
		};

		static List<string> languages;
		static List<string> codes;
		static Dictionary<string, string[]> terms;

		public static string CurrentLanguage
		{
			get
			{
				int i = CurrentIndex();
				return i < 0 ? string.Empty : languages[i];
			}
			set { Select(IndexOf(languages, value)); }
		}

		public static string CurrentLanguageCode
		{
			get
			{
				int i = CurrentIndex();
				return i < 0 ? string.Empty : codes[i];
			}
			set { Select(IndexOf(codes, value)); }
		}

		/// <summary>False: none of the game's languages is written right to left.</summary>
		public static bool IsRight2Left { get; set; }

		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
		{
			Load();
			if (IndexOf(languages, Language) >= 0)
				return true;
			return AllowDiscartingRegion && Language != null && IndexOf(languages, WithoutRegion(Language)) >= 0;
		}

		public static List<string> GetAllLanguages(bool SkipDisabled = true)
		{
			Load();
			return new List<string>(languages);
		}

		/// <summary>The term in the current language, or in English where that cell is empty; null for an unknown term.</summary>
		public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
		{
			string[] row;
			if (Term == null || !Terms().TryGetValue(Term, out row))
				return null;
			int i = CurrentIndex();
			if (i >= 0 && !string.IsNullOrEmpty(row[i]))
				return row[i];
			return row.Length > 0 ? row[0] : null;
		}

		static Dictionary<string, string[]> Terms()
		{
			Load();
			return terms;
		}

		static int CurrentIndex()
		{
			Load();
			if (languages.Count == 0)
				return -1;
			int i = IndexOf(languages, PlayerPrefs.GetString(LanguagePrefsKey));
			return i < 0 ? 0 : i;
		}

		static void Select(int index)
		{
			if (index < 0 || index == CurrentIndex())
				return;
			PlayerPrefs.SetString(LanguagePrefsKey, languages[index]);
			PlayerPrefs.Save();
		}

		static int IndexOf(List<string> list, string value)
		{
			Load();
			if (value == null)
				return -1;
			return list.FindIndex(s => string.Equals(s, value, StringComparison.OrdinalIgnoreCase));
		}

		static string WithoutRegion(string language)
		{
			int cut = language.IndexOfAny(new[] { '(', '[' });
			return cut < 0 ? language : language.Substring(0, cut).Trim();
		}

		static void Load()
		{
			if (terms != null)
				return;
			languages = new List<string>();
			codes = new List<string>();
			terms = new Dictionary<string, string[]>();
			string path = Path.Combine(AppContext.BaseDirectory, "Data", "Localization.csv");
			if (!File.Exists(path))
			{
				Debug.LogError("I2 Localization: no terms file at " + path);
				return;
			}
			List<List<string>> rows = ParseCsv(File.ReadAllText(path));
			if (rows.Count == 0)
				return;
			for (int c = 1; c < rows[0].Count; c++)
			{
				string name = rows[0][c].Trim();
				string code;
				languages.Add(name);
				codes.Add(CodesByName.TryGetValue(name, out code) ? code : name.ToLowerInvariant());
			}
			for (int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];
				if (row.Count == 0 || row[0].Length == 0)
					continue;
				var cells = new string[languages.Count];
				for (int c = 0; c < cells.Length; c++)
					cells[c] = c + 1 < row.Count ? row[c + 1] : string.Empty;
				terms[row[0]] = cells;
			}
		}

		/// <summary>Comma-separated cells; a cell in double quotes may hold commas, line breaks and doubled quotes.</summary>
		static List<List<string>> ParseCsv(string text)
		{
			var rows = new List<List<string>>();
			var row = new List<string>();
			var cell = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != '"')
						cell.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == '"')
						cell.Append(text[++i]);
					else
						quoted = false;
				}
				else if (c == '"')
				{
					quoted = true;
				}
				else if (c == ',')
				{
					row.Add(cell.ToString());
					cell.Clear();
				}
				else if (c == '\n' || c == '\r')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
						i++;
					row.Add(cell.ToString());
					cell.Clear();
					rows.Add(row);
					row = new List<string>();
				}
				else
				{
					cell.Append(c);
				}
			}
			if (cell.Length > 0 || row.Count > 0)
			{
				row.Add(cell.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}
}
