/*
 * Rate-me popup whose three buttons each log the choice to analytics, pass it to RateMeController
 * and hide the popup.
 */
using UnityEngine;

using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Localisation;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	public class PopupRateMe : Popup
	{
		[SerializeField] private UILabel _headerLabel;
		
		public override void Init ()
		{
			base.Init ();
		}
		
		/// <summary>
		/// Android back counts as the never-ask choice and disables the popup through the
		/// controller.
		/// </summary>
		public override bool HandleAndroidBackButton ()
		{
			OnCancelButtonClick();
			return true;
		}

		public void OnContinueButtonClick()
		{
			APIManager.Instance.Analytics.LogRateMePopupButton(LogButtons.RateNow);

			RateMeController.Instance.Rate();
			Hide();
		}

		public void OnRemindButtonClick()
		{
			APIManager.Instance.Analytics.LogRateMePopupButton(LogButtons.RateLater);
			
			RateMeController.Instance.RemindLater();
			Hide();
		}
		
		public void OnCancelButtonClick()
		{
			APIManager.Instance.Analytics.LogRateMePopupButton(LogButtons.NeverAsk);
			
			RateMeController.Instance.DisableRateMePopup();
			Hide();
		}
	}
}
