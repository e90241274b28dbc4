/*
 * Popup asking the player to confirm a priced action, showing a localised message, the price and
 * the current balance. Callers queue a request with PushData, and each Show takes the oldest
 * request and installs its confirm and deny actions. Yes, No, Android back and the get-more-coins
 * button each hide the popup and clear both actions, so an action runs at most once per showing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.Settings;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	public class PopupHintUseConfirm : Popup
	{
		[SerializeField] private UILabel _messageLabel;
		[SerializeField] private UILabel _priceLabel;
		[SerializeField] private UILabel _balanceLabel;

		[SerializeField] private GameObject _getMoreCoinsButton;
		[SerializeField] private Transform _bottomAnchor;

		/// <summary>
		/// These are replaced, not added to, on each Show, so only the current request's actions
		/// are held.
		/// </summary>
		private event Action Confirm;
		private event Action Deny;

		/// <summary>
		/// Created in Init, so PushData and Show need Init to have run first.
		/// </summary>
		private Queue<PopupHintUseConfirmData> _dataQueue;

		public void PushData(Action ConfirmHandler, Action DenyHandler, string message, int price, int balance)
		{
			PopupHintUseConfirmData data = new PopupHintUseConfirmData();
			data.Confirm = ConfirmHandler;
			data.Deny = DenyHandler;
			data.price = price;
			data.balance = balance;
			data.message = message;
			
			_dataQueue.Enqueue(data);
		}

		public override float Show ()
		{
			// Dequeue on an empty queue throws, so every Show must follow a PushData.
			PopupHintUseConfirmData data = _dataQueue.Dequeue();
			if(data != null) {
				Confirm = data.Confirm;
				Deny = data.Deny;
				
				_messageLabel.text = LocalisationManager.Instance.Get(data.message, LocalisationPages.Popups);

				// Localize runs before the format, so string.Format reads the label's localised
				// text and fills the price into it.
				LocaliseLabel l = _priceLabel.GetComponent<LocaliseLabel>();
				l.Localize(LocalisationManager.Instance);
				_priceLabel.text = string.Format(_priceLabel.text, data.price);

				l = _balanceLabel.GetComponent<LocaliseLabel>();
				l.Localize(LocalisationManager.Instance);
				_balanceLabel.text = string.Format(_balanceLabel.text, data.balance);
				
				data = null;
			}

			return base.Show ();
		}

		public override bool HandleAndroidBackButton ()
		{
			OnNoButtonClick();
			return true;
		}

		public override void Init ()
		{
			base.Init ();

			_dataQueue = new Queue<PopupHintUseConfirmData>();

			// Without in-app purchases the shop button is hidden and the bottom anchor moves up 50
			// local units to close the gap.
			if (GlobalSettings.Instance.IAPEnabled == false) {
				_getMoreCoinsButton.SetActive(false);
				_bottomAnchor.localPosition += Vector3.up * 50;
			}
		}

		//--------------------------------------------------
		// Buttons
		//--------------------------------------------------		
		
		public void OnYesButtonClick()
		{
			Hide();
			// Hide runs before the action, and the handlers are cleared after it, so a second
			// click cannot fire it again.
			if(Confirm != null) Confirm();
			ClearHandlers();
		}
		
		public void OnNoButtonClick()
		{
			Hide();
			if(Deny != null) Deny();
			ClearHandlers();
		}
		
		public void OnGetMoreCoinsButtonClick()
		{
			// Neither action runs here; the request is dropped while the coin shop opens.
			APIManager.Instance.Store.ShowCoinsShop(LogScreens.Game, LogButtons.GetMoreCoins);

			Hide();
			ClearHandlers();
		}
		
		protected override void ClearHandlers()
		{
			Confirm = null;
			Deny = null;
			
			base.ClearHandlers();
		}
	}
}
