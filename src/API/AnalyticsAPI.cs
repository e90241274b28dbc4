/*
 * Each public method turns one game event into an event name plus name and value pairs and hands
 * them to Log. Log sends them to Unity Analytics as a custom event only after that API has been
 * chosen through UseAPI; before that every call is dropped.
 */
using System.Collections.Generic;

namespace Tortavel.Kubiko.API
{
	/// <summary>
	/// Sends the game's analytics events, each a name with its parameters, to the chosen service.
	/// </summary>
	public class AnalyticsAPI : APIGroup
	{
		public AnalyticsAPI() : base(APIs.UnityAnalytics)
		{
		}

		public void LogScreen(LogScreens screen)
		{
			Log("screen", "name", screen);
		}

		public void LogLanguageChange(string language)
		{
			Log("language_change", "language", language);
		}

		public void LogLevelShare(string media)
		{
			Log("level_share", "media", media);
		}

		public void LogRateMePopup(LogScreens location)
		{
			Log("rate_me_popup", "location", location);
		}

		public void LogRateMePopupButton(LogButtons button)
		{
			Log("rate_me_popup_button", "button", button);
		}

		public void LogShopPopup(LogPopups popup, LogScreens location, LogButtons button)
		{
			Log("shop_popup", "popup", popup, "location", location, "button", button);
		}

		public void LogShopPopupButton(LogButtons button)
		{
			Log("shop_popup_button", "button", button);
		}

		public void LogUnlockAchievement(int achievementID)
		{
			Log("achievement_unlock", "id", achievementID);
		}

		public void LogLevelPackUnlockRequest(int levelPackID)
		{
			Log("level_pack_unlock_request", "id", levelPackID);
		}

		public void LogLevelPackUnlock(int levelPackID, int price, bool success)
		{
			Log("level_pack_unlock", "id", levelPackID, "price", price, "success", success);
		}

		/// <summary>
		/// Sends the event with its parameters, given as name, value, name, value...
		/// </summary>
		private void Log(string eventName, params object[] parameters)
		{
			if (!Uses(APIs.UnityAnalytics))
				return;
			Dictionary<string, object> data = new Dictionary<string, object>();
			// Reads the parameters two at a time, and a trailing name with no value is skipped.
			// Every value is sent as its text: LogLevelPackUnlock(3, 50, true) sends id "3", price
			// "50" and success "True", and enum values go as their member names.
			for (int i = 0; i + 1 < parameters.Length; i += 2)
				data[(string)parameters[i]] = parameters[i + 1].ToString();
			UnityAnalyticsService.CustomEvent(eventName, data);
		}
	}
}
