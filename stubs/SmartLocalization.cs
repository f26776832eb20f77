// Replacement for the SmartLocalization plug-in: texts are read per language from the Resources
// text files "language_<code>" (one "key=value" a line); ChangeLanguage switches them and raises
// OnChangeLanguage.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SmartLocalization
{
	public class SmartCultureInfo
	{
		public string languageCode, englishName, nativeName;
		public SmartCultureInfo(string languageCode, string englishName, string nativeName)
		{
			this.languageCode = languageCode; this.englishName = englishName; this.nativeName = nativeName;
		}
	}

	/// <summary>
	/// A plain object, where SmartLocalization's LanguageManager is a MonoBehaviour on a
	/// GameObject; Engine.OnReset drops the held instance, so the next Instance access builds a
	/// fresh one with no texts loaded.
	/// </summary>
	public class LanguageManager
	{
		public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);
		static LanguageManager instance;
		static LanguageManager() { Engine.OnReset += () => instance = null; }
		public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }
		public static bool HasInstance { get { return instance != null; } }

		public event ChangeLanguageEventHandler OnChangeLanguage;
		Dictionary<string, string> texts = new Dictionary<string, string>();

		static Dictionary<string, string> Read(string code)
		{
			TextAsset asset = Resources.Load("language_" + code) as TextAsset;
			if (asset == null) return null;
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (string line in asset.text.Replace("\r", "").Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) d[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Replace("\\n", "\n");
			}
			return d;
		}

		public void ChangeLanguage(string languageCode)
		{
			Dictionary<string, string> d = Read(languageCode);
			if (d == null) return;
			texts = d;
			OnChangeLanguage?.Invoke(this);
		}
		public string GetTextValue(string key) { return key != null && texts.TryGetValue(key, out string v) ? v : null; }
		public bool IsLanguageSupported(string code) { return Read(code) != null; }
		public SmartCultureInfo GetDeviceCultureIfSupported()
		{
			CultureInfo c = CultureInfo.CurrentUICulture;
			return IsLanguageSupported(c.TwoLetterISOLanguageName) ? new SmartCultureInfo(c.TwoLetterISOLanguageName, c.EnglishName, c.NativeName) : null;
		}
	}
}
