using System;
using System.Collections.Generic;
using UnityEngine;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.Localisation
{
	/// <summary>
	/// Pages of the text table; a key is looked up within its page.
	/// </summary>
	public enum LocalisationPages
	{
		General,
		Popups,
		Achievements
	}

	/// <summary>
	/// Returns texts in the current language from the table shipped in Resources/Localisation:
	/// tab-separated rows of page, key and one text per language, under a header naming the
	/// language codes. The language is set from the player's data by PlayerDataManager.
	/// </summary>
	public class LocalisationManager : SimpleSingleton<LocalisationManager>
	{
		private const string TablePath = "Localisation";

		private Dictionary<string, string[]> _texts = new Dictionary<string, string[]>();
		private string[] _languages;
		private LanguageCode _language;

		private LocalisationManager()
		{
			string[] lines = Resources.Load<TextAsset>(TablePath).text.Split('\n');
			_languages = lines[0].TrimEnd('\r').Split('\t');
			for (int i = 1; i < lines.Length; i++)
			{
				string[] cells = lines[i].TrimEnd('\r').Split('\t');
				if (cells.Length > 2)
					_texts[cells[0] + "/" + cells[1]] = cells;
			}
		}

		/// <summary>
		/// The key's text in the current language, or "{missing_KEY}" when it has none.
		/// </summary>
		public string Get(string key, LocalisationPages page)
		{
			string[] row;
			int column = Array.IndexOf(_languages, _language.ToString());
			if (column > 1 && _texts.TryGetValue(page + "/" + key, out row) && column < row.Length && row[column].Length > 0)
				return row[column];

			return "{missing_" + key + "}";
		}

		public void ChangeLanguage(LanguageCode languageCode)
		{
			_language = languageCode;
		}

		/// <summary>
		/// Localises every live LocaliseLabel again in the current language.
		/// </summary>
		public void LocalizeNGUI()
		{
			foreach (LocaliseLabel label in UnityEngine.Object.FindObjectsOfType<LocaliseLabel>())
				label.Localize(this);
		}
	}
}
