// Stands in for the localization library's LocalizationManager: loads the term table shipped under
// StreamingAssets, looks terms up in the current language, switches language (remembered in PlayerPrefs
// under "I2 Language" as its position in GetAllLanguages) and tells listeners through OnLocalizeEvent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

namespace I2.Loc
{
	public delegate void OnLocalizeCallback();

	public static class LocalizationManager
	{
		private const string PREFS_KEY = "I2 Language";
		private static readonly string[] rtlCodes = { "ar", "fa", "he", "ur", "yi" };

		public static List<LanguageSource> Sources = new List<LanguageSource>();
		public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();
		public static event OnLocalizeCallback OnLocalizeEvent;

		private static string mCurrentLanguage;
		private static string mLanguageCode;
		private static bool mChangeCultureInfo;

		public static bool IsInitialized { get; private set; }
		public static bool IsRight2Left { get; private set; }

		public static void InitializeAsync()
		{
			InitializeIfNeeded();
		}

		private static void InitializeIfNeeded()
		{
			if (IsInitialized)
				return;
			IsInitialized = true;
			UpdateSources();
			List<string> languages = GetAllLanguages(true);
			// The library itself stores the language name as a string under this key. This stub
			// reads and writes the language's position in GetAllLanguages instead, so the two
			// stored forms differ.
			int saved = PlayerPrefs.GetInt(PREFS_KEY, 0);
			string language = null;
			if (languages.Count > 0)
				language = languages[saved >= 0 && saved < languages.Count ? saved : 0];
			if (language != null)
				SetLanguageAndCode(language, GetLanguageCode(language), false);
		}

		public static void UpdateSources()
		{
			if (Sources.Count > 0)
				return;
			string path = Path.Combine(Application.streamingAssetsPath, "I2", "terms.tsv");
			if (File.Exists(path))
				Sources.Add(LanguageSource.Load(path));
			else
				Debug.LogWarning("I2 term table not found: " + path);
		}

		public static string CurrentLanguage
		{
			get
			{
				InitializeIfNeeded();
				return mCurrentLanguage;
			}
			set
			{
				InitializeIfNeeded();
				string language = GetSupportedLanguage(value);
				if (!string.IsNullOrEmpty(language) && mCurrentLanguage != language)
					SetLanguageAndCode(language, GetLanguageCode(language), true);
			}
		}

		public static string CurrentLanguageCode
		{
			get
			{
				InitializeIfNeeded();
				return mLanguageCode;
			}
			set
			{
				InitializeIfNeeded();
				if (mLanguageCode == value)
					return;
				foreach (LanguageSource source in Sources)
				{
					int index = source.languageCodes.IndexOf(value);
					if (index >= 0)
					{
						SetLanguageAndCode(source.languageNames[index], value, true);
						return;
					}
				}
			}
		}

		private static void SetLanguageAndCode(string language, string code, bool remember)
		{
			mCurrentLanguage = language;
			mLanguageCode = code;
			IsRight2Left = Array.IndexOf(rtlCodes, code) >= 0;
			if (mChangeCultureInfo)
				SetCurrentCultureInfo();
			if (remember)
				Save();
			LocalizeAll(true);
		}

		private static void SetCurrentCultureInfo()
		{
			try
			{
				CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo(mLanguageCode);
			}
			catch (CultureNotFoundException)
			{
				CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			}
		}

		public static void EnableChangingCultureInfo(bool bEnable)
		{
			mChangeCultureInfo = bEnable;
			if (bEnable && !string.IsNullOrEmpty(mLanguageCode))
				SetCurrentCultureInfo();
		}

		// the language as the sources name it; with region discarding "English (Canada)" finds "English"
		private static string GetSupportedLanguage(string language)
		{
			if (string.IsNullOrEmpty(language))
				return null;
			foreach (LanguageSource source in Sources)
				if (source.GetLanguageIndex(language) >= 0)
					return language;
			string withoutRegion = language;
			int paren = language.IndexOf('(');
			if (paren > 0)
				withoutRegion = language.Substring(0, paren).Trim();
			foreach (LanguageSource source in Sources)
				foreach (string name in source.languageNames)
					if (string.Equals(name, withoutRegion, StringComparison.OrdinalIgnoreCase))
						return name;
			return null;
		}

		private static string GetLanguageCode(string language)
		{
			foreach (LanguageSource source in Sources)
			{
				int index = source.GetLanguageIndex(language);
				if (index >= 0)
					return source.languageCodes[index];
			}
			return "";
		}

		public static bool HasLanguage(string Language, bool AllowDiscartingRegion, bool Initialize, bool SkipDisabled)
		{
			if (Initialize)
				InitializeIfNeeded();
			if (string.IsNullOrEmpty(Language))
				return false;
			if (AllowDiscartingRegion)
				return GetSupportedLanguage(Language) != null;
			foreach (LanguageSource source in Sources)
				if (source.GetLanguageIndex(Language) >= 0)
					return true;
			return false;
		}

		/// <summary>
		/// SkipDisabled is ignored here because the term file cannot disable a language; when it is
		/// true, the library leaves out languages marked disabled.
		/// </summary>
		public static List<string> GetAllLanguages(bool SkipDisabled)
		{
			InitializeIfNeeded();
			List<string> languages = new List<string>();
			foreach (LanguageSource source in Sources)
				foreach (string name in source.languageNames)
					if (!languages.Contains(name))
						languages.Add(name);
			return languages;
		}

		public static string GetTermTranslation(string Term)
		{
			return GetTermTranslation(Term, IsRight2Left, 0, false);
		}

		// a text that no source has as a term comes back as it was given (option values such as " 125%");
		// right-to-left reshaping is left to the renderer
		public static string GetTermTranslation(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreRTLnumbers)
		{
			InitializeIfNeeded();
			foreach (LanguageSource source in Sources)
			{
				string translation = source.GetTranslation(Term, source.GetLanguageIndex(mCurrentLanguage));
				if (translation != null)
					return translation;
			}
			return Term;
		}

		// replaces each {[NAME]} with the value that the given manager, or else a global one, has for NAME
		public static void ApplyLocalizationParams(ref string translation, ILocalizationParamsManager localParams)
		{
			if (translation == null)
				return;
			translation = Regex.Replace(translation, @"\{\[(.*?)\]\}", match =>
			{
				string name = match.Groups[1].Value;
				string value = localParams != null ? localParams.GetParameterValue(name) : null;
				for (int i = 0; value == null && i < ParamManagers.Count; i++)
					value = ParamManagers[i].GetParameterValue(name);
				return value ?? match.Value;
			});
		}

		public static void LocalizeAll(bool Force)
		{
			foreach (Localize localize in UnityEngine.Object.FindObjectsOfType<Localize>())
				localize.OnLocalize(Force);
			if (OnLocalizeEvent != null)
				OnLocalizeEvent();
		}

		public static void Save()
		{
			int index = GetAllLanguages(true).IndexOf(mCurrentLanguage);
			if (index >= 0)
				PlayerPrefs.SetInt(PREFS_KEY, index);
		}
	}
}
