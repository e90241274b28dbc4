/*
 * Decides when to show the rate-the-game popup and handles its outcomes. The event counter, last
 * date and opt-out flag live in PlayerDataManager, while the thresholds and store link come from
 * GlobalSettings. ShouldDisplayPopup checks those thresholds, and DisplayPopup restarts the count
 * and date, shows the popups and pays the rating reward once.
 */
using System;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.Settings;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	public class RateMeController : SimpleSingleton<RateMeController>
	{
		/// <summary>
		/// Until GlobalSettings sets them, both delays are zero, so a nonnegative counter and any
		/// positive elapsed time pass ShouldDisplayPopup.
		/// </summary>
		private int _eventsDelay;
		private TimeSpan _displayDelay = TimeSpan.FromSeconds(0);
		private string _rateURL = string.Empty;

		public RateMeController()
		{}

		public void SetEventsDelay(int delay)
		{
			_eventsDelay = delay;
		}

		public void SetDisplayDelay(TimeSpan delay)
		{
			_displayDelay = delay;
		}

		public void SetRateURL(string rateURL)
		{
			_rateURL = rateURL;
		}

		public void RegisterEvent()
		{
			PlayerDataManager.Instance.RegisterRateMeEvent();
		}

		public void DisableRateMePopup()
		{
			PlayerDataManager.Instance.DontDisplayRateMePopup();
			PlayerDataManager.Instance.Save();
		}

		public void RemindLater()
		{
			RegisterDateAndResetCounter();
			PlayerDataManager.Instance.Save();
		}

		/// <summary>
		/// Opens the rate link, then turns the popup off for good and saves.
		/// </summary>
		public void Rate()
		{
			ExternalLinksManager.Open(_rateURL, true);
			DisableRateMePopup();
		}

		/// <summary>
		/// Returns true only when the popup is still allowed, the counter has reached _eventsDelay,
		/// and strictly more than _displayDelay has passed since the stored date. With a delay of 4
		/// events and one day, 4 events after 25 hours give true, while 3 events give false.
		/// </summary>
		public bool ShouldDisplayPopup()
		{
			if (!(PlayerDataManager.Instance.DisplayRateMePopup))
				return false;

			// CHECK FOR EVENTS	
			int events = PlayerDataManager.Instance.GetRateMeEventsCounter();
			DateTime date = PlayerDataManager.Instance.GetRateMeDisplayDate();

			if (events >= _eventsDelay)
			{
				// CHECK DATES

				TimeSpan currentSpan = DateTime.UtcNow - date;

				if (currentSpan > _displayDelay)
				{
					return true;
				}
			}	
			return false;
		}

		void RegisterDateAndResetCounter()
		{
			PlayerDataManager.Instance.RegisterRateMeDate();
			PlayerDataManager.Instance.ResetRateMeEventsCounter();
		}

		/// <summary>
		/// The date and counter are reset first, so ShouldDisplayPopup stays false until enough new
		/// events arrive. The coin reward is paid when the popup is displayed, not in Rate, and
		/// RewardedForRating prevents a second payment.
		/// </summary>
		public PopupRateMe DisplayPopup(LogScreens location)
		{
			RegisterDateAndResetCounter();
			string message = LocalisationManager.Instance.Get("POPUP_RATE_HEADER_REWARD", LocalisationPages.Popups);
			message = string.Format(message, GlobalSettings.Instance.CoinsRewardForRating.ToString());
			
			PopupManager.Instance.ShowMessagePopup(null, message);
			
			PopupRateMe popup = PopupManager.Instance.ShowRateMePopup(location);
			
			if (!PlayerDataManager.Instance.RewardedForRating)
			{
				PlayerDataManager.Instance.RewardForRating();
				PlayerDataManager.Instance.Wallet.AddCoins(GlobalSettings.Instance.CoinsRewardForRating, true);
			}

			return popup;
		}
	}
}
