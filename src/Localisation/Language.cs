using System;
using System.Globalization;

namespace Tortavel.Kubiko
{
	/// <summary>
	/// The languages the game is localised into, named by their two-letter ISO codes.
	/// </summary>
	public enum LanguageCode
	{
		EN, DE, FR, ES, PT, IT, RU, ZH, KO, JA, UK, CS, TR
	}

	public static class Language
	{
		/// <summary>
		/// The device's language, or English when the game is not localised into it.
		/// </summary>
		public static LanguageCode CurrentLanguage()
		{
			LanguageCode code;
			if (Enum.TryParse(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, true, out code))
				return code;

			return LanguageCode.EN;
		}
	}
}
