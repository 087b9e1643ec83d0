// Stands in for the localization library's language source: the term table, read from the tab-separated
// file StreamingAssets/I2/terms.tsv. Header: "Term", then one column per language named "Name [code]"
// (e.g. "English [en]"); each further line: the term, then its text in each language ("\n" = new line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
	public sealed class LanguageSource
	{
		public List<string> languageNames = new List<string>();
		public List<string> languageCodes = new List<string>();
		public Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

		public static LanguageSource Load(string path)
		{
			LanguageSource source = new LanguageSource();
			string[] lines = File.ReadAllLines(path, Encoding.UTF8);
			if (lines.Length == 0)
				return source;
			string[] header = lines[0].Split('\t');
			for (int i = 1; i < header.Length; i++)
			{
				string name = header[i].Trim();
				string code = "";
				int open = name.LastIndexOf('[');
				int close = name.LastIndexOf(']');
				if (open >= 0 && close > open)
				{
					code = name.Substring(open + 1, close - open - 1).Trim();
					name = name.Substring(0, open).Trim();
				}
				source.languageNames.Add(name);
				source.languageCodes.Add(code);
			}
			for (int l = 1; l < lines.Length; l++)
			{
				if (lines[l].Length == 0)
					continue;
				string[] cells = lines[l].Split('\t');
				string[] texts = new string[source.languageNames.Count];
				for (int i = 0; i < texts.Length && i + 1 < cells.Length; i++)
					texts[i] = Unescape(cells[i + 1]);
				source.terms[cells[0]] = texts;
			}
			return source;
		}

		private static string Unescape(string cell)
		{
			if (cell.IndexOf('\\') < 0)
				return cell;
			StringBuilder sb = new StringBuilder(cell.Length);
			for (int i = 0; i < cell.Length; i++)
			{
				char c = cell[i];
				if (c == '\\' && i + 1 < cell.Length)
				{
					char n = cell[++i];
					sb.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		public int GetLanguageIndex(string language)
		{
			return languageNames.IndexOf(language);
		}

		// the term's text in the language; an empty cell falls back to the first language, an unknown term gives null
		public string GetTranslation(string term, int languageIndex)
		{
			string[] texts;
			if (term == null || !terms.TryGetValue(term, out texts))
				return null;
			if (languageIndex >= 0 && languageIndex < texts.Length && !string.IsNullOrEmpty(texts[languageIndex]))
				return texts[languageIndex];
			return texts.Length > 0 ? texts[0] : null;
		}
	}
}
