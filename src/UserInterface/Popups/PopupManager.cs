using System;
using System.Collections.Generic;
using Tortavel.Kubiko.API;
using Tortavel.ToolKit;
using Tortavel.ToolKit.Events;
using Tortavel.ToolKit.UserInterface;

namespace Tortavel.Kubiko.UserInterface.Popups {
	/// <summary>
	/// Shows one popup at a time and queues the rest. PopupQueStart and PopupQueEnd bracket each
	/// run of popups shown back to back.
	/// </summary>
	public class PopupManager : UnityEngine.MonoBehaviour {
		
		#region Editor settings
	
		[UnityEngine.SerializeField]
		private PopupHintUseConfirm _popupHintUseConfirm;
	
		[UnityEngine.SerializeField]
		private PopupShop _popupShop;
	
		[UnityEngine.SerializeField]
		private PopupShareApp _popupShareApp;
	
		[UnityEngine.SerializeField]
		private PopupNotEnoughCoins _popupNotEnoughCoins;
	
		[UnityEngine.SerializeField]
		private PopupProcessing _popupProcessing;
	
		[UnityEngine.SerializeField]
		private PopupTransactionResult _popupTransactionResult;
	
		[UnityEngine.SerializeField]
		private PopupMessage _popupMessage;
	
		[UnityEngine.SerializeField]
		private PopupResetGameConfirm _popupResetGameConfirm;
	
		[UnityEngine.SerializeField]
		private PopupRateMe _popupRateMe;
	
		[UnityEngine.SerializeField]
		private PopupShareScreenshot _popupShareScreenshot;
	
		[UnityEngine.SerializeField]
		private PopupSocialSharingResult _popupSocialShareResult;
	
		[UnityEngine.SerializeField]
		private PopupUseGameCenter _popupUseGameCenter;
	
		[UnityEngine.SerializeField]
		private PopupUseICloud _popupUseICloud;
	
		[UnityEngine.SerializeField]
		private PopupUseICloudDataConfirm _popupUseICloudDataConfirm;
	
		[UnityEngine.SerializeField]
		private PopupLevelQuitConfirm _popupLevelQuitConfirm;
	
		[UnityEngine.SerializeField]
		private PopupQuitGame _popupQuitGame;
	
		[UnityEngine.SerializeField]
		private PopupPromo _popupPromo;
	
		[UnityEngine.SerializeField]
		private PopupRestartConfirm _restartConfirm;
	
		#endregion
	
		// main fields
		private List<Popup> _popups;
		private Queue<Popup> _queue;
		private Popup _currentPopup;
		private bool _popupDisplayed;	// flag for clear popup status and next queue item display
		private bool _queueStarted;		// flag for check it queue manager works now or not
		private static PopupManager _instance;
	
		/// <summary>Instance of PopupManager class.</summary>
		public static PopupManager Instance {
			get { return _instance; }
		}
	
		/// <summary>
		/// Only the first call registers the instance. Any later call returns at once and leaves
		/// that object's queue and list unset.
		/// </summary>
		public void Init() {
			if (_instance != null) return;
			_instance = this;
	
			_queue = new Queue<Popup>();
			_popups = new List<Popup>();
			InitPopup(_popupLevelQuitConfirm);
			InitPopup(_popupShop);
			InitPopup(_popupShareApp);
			InitPopup(_popupRateMe);
			InitPopup(_popupShareScreenshot);
			InitPopup(_popupHintUseConfirm);
			InitPopup(_popupNotEnoughCoins);
			InitPopup(_popupResetGameConfirm);
			InitPopup(_popupUseGameCenter);
			InitPopup(_popupUseICloud);
			InitPopup(_popupUseICloudDataConfirm);
			InitPopup(_popupQuitGame);
			InitPopup(_popupTransactionResult);
			InitPopup(_popupMessage);
			InitPopup(_popupSocialShareResult);
			InitPopup(_popupProcessing);
			InitPopup(_popupPromo);
			InitPopup(_restartConfirm);
		}
	
		/// <summary>
		/// Removes exactly the Closed handlers that InitPopup added.
		/// </summary>
		public void Destroy() {
			foreach (var popup in _popups) {
				popup.Closed -= OnPopupClosed;
			}
		}
	
		/// <summary>
		/// Activates the popup's object before its Init runs. Closed from every registered popup
		/// drives the queue through OnPopupClosed.
		/// </summary>
		private void InitPopup(Popup popup) {
			NGUITools.SetActiveSelf(popup.gameObject, true);
			popup.Init();
			popup.Closed += OnPopupClosed;
			_popups.Add(popup);
		}
	
		/// <summary>Handle Android system back button click. Call before application quit.
		/// Returns false if popup dosn`t displayed now.</summary>
		public bool HandleAndroidBackButton() {
			// Returns false when nothing is shown, so the caller can go on to its own back
			// handling such as quitting.
			return _popupDisplayed && _currentPopup != null && _currentPopup.HandleAndroidBackButton();
		}
	
		/// <summary>Show popup with processing text</summary>
		public PopupProcessing ShowProcessingPopup() {
			return ShowPopup(_popupProcessing) as PopupProcessing;
		}
	
		/// <summary>Show popup with "check free coins" text</summary>
		public PopupPromo ShowPromoPopup(Action ConfirmHandler, Action CancelHandler) {
			_popupPromo.PushData(ConfirmHandler, CancelHandler);
			return ShowPopup(_popupPromo) as PopupPromo;
		}
	
		public PopupTransactionResult ShowTransactionResultPopup(Action ConfirmHandler, bool result) {
			_popupTransactionResult.PushData(ConfirmHandler, result);
			return ShowPopup(_popupTransactionResult) as PopupTransactionResult;
		}
	
		public PopupMessage ShowMessagePopup(Action ConfirmHandler, string text) {
			// Data is pushed before ShowPopup because ShowItem may call Show at once, and Show
			// dequeues that data. Two messages requested while the shop is open put _popupMessage
			// in _queue twice and two items in its data queue, and each Show takes the next one.
			_popupMessage.PushData(ConfirmHandler, text);
			return ShowPopup(_popupMessage) as PopupMessage;
		}
	
		/// <summary>Show result of social sharing - reward or not.</summary>
		public PopupSocialSharingResult ShowSocialSharingResultPopup(Action ConfirmHandler, bool result, SocialSharingReward reward, int rewardAmount) {
			_popupSocialShareResult.PushData(ConfirmHandler, result);
			return ShowPopup(_popupSocialShareResult) as PopupSocialSharingResult;
		}

		/// <summary>Display popup for Hint using.</summary>
		/// <param name="ConfirmHandler">Confirm button handler.</param>
		/// <param name="CancelHandler">Cancel button handler.</param>
		/// <param name="message">Type of hint for using.</param>
		/// <param name="price">Price for Confirmed hint.</param>
		/// <param name="balance">Bank balance.</param>
		public PopupHintUseConfirm ShowPopupHintUseConfirm(Action ConfirmHandler, Action CancelHandler, string message, int price, int balance) {
			_popupHintUseConfirm.PushData(ConfirmHandler, CancelHandler, message, price, balance);
			return ShowPopup(_popupHintUseConfirm) as PopupHintUseConfirm;
		}
	
		/// <summary>Display coins shop in popup window.</summary>
		/// <param name="BuyPackHandler">Buy pack button handler.</param>
		/// <param name="CancelHandler">Cancel button handler.</param>
		/// <param name="location">Location for Analytics LogEvent.</param>
		/// <param name="button">Button for Analytics LogEvent.</param>
		public PopupShop ShowPopupCoinsShop(Action<StoreItemType> BuyPackHandler, Action CancelHandler, LogScreens location, LogButtons button) {
			_popupShop.PushData(BuyPackHandler, CancelHandler, location, button);
			return ShowPopup(_popupShop) as PopupShop;
		}
	
		/// <summary>Display popup window with link to share app.</summary>
		public PopupShareApp ShowShareAppPopup() {
			return ShowPopup(_popupShareApp) as PopupShareApp;
		}
	
		/// <summary>Show info about player does not have enough coins.</summary>
		/// <param name="ConfirmHandler">Confirm button handler.</param>
		/// <param name="CancelHandler">Cancel button handler.</param>
		public PopupNotEnoughCoins ShowNotEnoughCoinsPopup(Action ConfirmHandler, Action CancelHandler) {
			_popupNotEnoughCoins.PushData(ConfirmHandler, CancelHandler);
			return ShowPopup(_popupNotEnoughCoins) as PopupNotEnoughCoins;
		}

		/// <summary>Confirm Reset Game if player close game (pause) while first Level not ended at this play time.</summary>
		/// <param name="ConfirmHandler">Confirm button handler.</param>
		/// <param name="CancelHandler">Cancel button handler.</param>
		public PopupResetGameConfirm ShowResetGameConfirmPopup(Action ConfirmHandler, Action CancelHandler) {
			_popupResetGameConfirm.PushData(ConfirmHandler, CancelHandler);
			return ShowPopup(_popupResetGameConfirm) as PopupResetGameConfirm;
		}

		/// <summary>Show popup if player want to quit level.</summary>
		/// <param name="ConfirmHandler">Confirm button handler.</param>
		/// <param name="DenyHandler">Deny button handler.</param>
		public PopupLevelQuitConfirm ShowLevelQuitConfirmPopup(Action ConfirmHandler, Action DenyHandler) {
			_popupLevelQuitConfirm.PushData(ConfirmHandler, DenyHandler);
			return ShowPopup(_popupLevelQuitConfirm) as PopupLevelQuitConfirm;
		}
		
		/// <summary>Show popup if player want to restart.</summary>
		/// <param name="ConfirmHandler">Confirm button handler.</param>
		/// <param name="DenyHandler">Deny button handler.</param>
		public PopupRestartConfirm ShowRestartConfirmPopup(Action ConfirmHandler, Action DenyHandler) {
			_restartConfirm.PushData(ConfirmHandler, DenyHandler);
			return ShowPopup(_restartConfirm) as PopupRestartConfirm;
		}

		/// <summary>Show popup with request to rate game in app store.</summary>
		public PopupRateMe ShowRateMePopup(LogScreens location) {
			APIManager.Instance.Analytics.LogRateMePopup(location);
			return ShowPopup(_popupRateMe) as PopupRateMe;
		}
	
		/// <summary>Show popup with request to share screenshot.</summary>
		public PopupShareScreenshot ShowShareScreenshotPopup() {
			return ShowPopup(_popupShareScreenshot) as PopupShareScreenshot;
		}
	
		/// <summary>Show popup confirm using Game Center.</summary>
		/// <param name="ConfirmHandler">Confirm button handler.</param>
		/// <param name="CancelHandler">Cancel button handler.</param>
		public PopupUseGameCenter ShowUseGameCenterPopup(Action ConfirmHandler, Action CancelHandler) {
			_popupUseGameCenter.PushData(ConfirmHandler, CancelHandler);
			return ShowPopup(_popupUseGameCenter) as PopupUseGameCenter;
		}
	
		/// <summary>Show popup asking permission to use iCloud storage.</summary>
		/// <param name="ConfirmHandler">Confirm button handler.</param>
		/// <param name="CancelHandler">Cancel button handler.</param>
		public PopupUseICloud ShowUseICloudPopup(Action ConfirmHandler, Action CancelHandler) {
			_popupUseICloud.PushData(ConfirmHandler, CancelHandler);
			return ShowPopup(_popupUseICloud) as PopupUseICloud;
		}

		/// <summary>Show popup with confirm of game exit.</summary>
		/// <param name="ConfirmHandler">Confirm button handler.</param>
		/// <param name="CancelHandler">Cancel button handler.</param>
		public PopupQuitGame ShowQuitGamePopup(Action ConfirmHandler, Action CancelHandler) {
			_popupQuitGame.PushData(ConfirmHandler, CancelHandler);
			return ShowPopup(_popupQuitGame) as PopupQuitGame;
		}
	
		/// <summary>Show popup asking confirm about using data from iCloud for game restore.</summary>
		/// <param name="ConfirmHandler">Confirm button handler.</param>
		/// <param name="CancelHandler">Cancel button handler.</param>
		public PopupUseICloudDataConfirm ShowUseICloudDataConfirmPopup(Action ConfirmHandler, Action CancelHandler) {
			_popupUseICloudDataConfirm.PushData(ConfirmHandler, CancelHandler);
			return ShowPopup(_popupUseICloudDataConfirm) as PopupUseICloudDataConfirm;
		}
	#region Core
		private Popup ShowPopup(Popup popup) {
			// A null popup is neither shown nor queued, and the caller gets null.
			if (popup == null) return null;

			ShowItem(popup);
			return popup;
		}

		private void ShowItem(Popup popup) {
			// While a popup is up, the new one waits its turn. The same instance may be queued
			// more than once.
			if (_popupDisplayed) {
				_queue.Enqueue(popup);
				// A skippable popup is hidden to make way for the new one. Others stay until the
				// user closes them.
				if (_currentPopup.Skippable) _currentPopup.Hide();
				return;
			}

			// Set before Show, so a popup requested from inside Show is queued instead of
			// replacing this one.
			_popupDisplayed = true;
			_currentPopup = popup;
			_currentPopup.Show();
			// Called on every show, but PopupQueStart goes out only for the first popup of a run.
			OnQueueStart();
		}

		private void CheckQueue() {
			if (_queue.Count > 0) {
				var popup = _queue.Dequeue();
				// Skippable popups are dropped while anything else is still queued, but the last
				// entry is always shown. For example, [A skippable, B skippable, C] shows only C,
				// and [A skippable] shows A.
				while (popup.Skippable && _queue.Count > 0) {
					popup = _queue.Dequeue();
				}
				ShowItem(popup);
				return;
			}

			// The queue is empty, so this ends the run.
			OnQueueEnd();
		}

		protected virtual bool OnQueueStart() {
			// The flag keeps start and end events paired. The return value tells whether the event
			// was sent.
			if (_queueStarted) return false;
			_queueStarted = true;
			EventManager.SendEvent(EventType.PopupQueStart);
			return true;
		}

		protected virtual bool OnQueueEnd() {
			if (!_queueStarted) return false;
			_queueStarted = false;
			EventManager.SendEvent(EventType.PopupQueEnd);
			return true;
		}

		private void OnPopupClosed(UIElementsGroup popup) {
			// Must be cleared before CheckQueue. Otherwise ShowItem would enqueue the next popup
			// again instead of showing it, and the queue would never drain.
			_popupDisplayed = false;
			CheckQueue();
		}
	#endregion
	}
}
