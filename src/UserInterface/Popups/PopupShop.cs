namespace Tortavel.Kubiko.UserInterface.Popups {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using Tortavel.Kubiko.API;
	using Tortavel.Kubiko.Data.GameData;
	using Tortavel.Kubiko.Data.PlayerData;
	using Tortavel.Kubiko.Localisation;
	using Tortavel.Kubiko.Settings;
	using Tortavel.ToolKit;
	
	/// <summary>
	/// Popup shop.
	/// </summary>
	public class PopupShop : Popup {

		[SerializeField] private Transform _buttons;
		[SerializeField] private UILabel _freePackLabel;
		[SerializeField] private UILabel _smallPackLabel;
		[SerializeField] private UILabel _mediumPackLabel;
		[SerializeField] private UILabel _bigPackLabel;
		[SerializeField] private UILabel _freePackPriceLabel;
		[SerializeField] private UILabel _smallPackPriceLabel;
		[SerializeField] private UILabel _mediumPackPriceLabel;
		[SerializeField] private UILabel _bigPackPriceLabel;
		[SerializeField] private UILabel _removeAdsPackPriceLabel;
		[SerializeField] private GameObject _removeAdsButton;
		[SerializeField] private GameObject _restorePurchasesButton;

		/// <summary>
		/// One entry per PushData; each Show takes the oldest. Calling Show without a pending
		/// PushData throws, because Queue.Dequeue throws on an empty queue.
		/// </summary>
		private Queue<PopupShopData> _dataQueue;

		/// <summary>
		/// Occurs when buy pack.
		/// </summary>
		private event Action<StoreItemType> BuyPack;
		
		/// <summary>
		/// Occurs when cancel.
		/// </summary>
		private event Action Cancel;

		/// <summary>
		/// Pushes the data.
		/// </summary>
		/// <param name='BuyPackHandler'>
		/// Buy pack handler.
		/// </param>
		/// <param name='CancelHandler'>
		/// Cancel handler.
		/// </param>
		public void PushData(Action<StoreItemType> BuyPackHandler, Action CancelHandler, LogScreens location, LogButtons button) {
			PopupShopData data = new PopupShopData();
			data.BuyPack = BuyPackHandler;
			data.Cancel = CancelHandler;
			data.Screen = location;
			data.Button = button;
			_dataQueue.Enqueue(data);
		}

		/// <summary>
		/// Show this instance.
		/// </summary>
		public override float Show() {
			//variables for log
			LogScreens location = LogScreens.Game;
			// These defaults are used only when the dequeued entry is null.
			LogButtons button = LogButtons.CoinsShop;
			//get data for handlers
			PopupShopData data = _dataQueue.Dequeue();
			if (data != null) {
				BuyPack = data.BuyPack;
				Cancel = data.Cancel;
				location = data.Screen;
				button = data.Button;
				data = null;
			}
			//check playerdata and globalsettings
			if (PlayerDataManager.Instance.AdsEnabled && GlobalSettings.Instance.AdsEnabled) {
				// Remove-ads and restore are shown only while ads are on for both the player and
				// the global settings. This runs before PositionButtons because the layout stacks
				// only active children.
				_removeAdsButton.SetActive(true);
				_restorePurchasesButton.SetActive(true);
			} else {
				_removeAdsButton.SetActive(false);
				_restorePurchasesButton.SetActive(false);
			}
			//position
			PositionButtons(_buttons);
			//localize packs
			_smallPackPriceLabel.text = APIManager.Instance.Store.GetPriceForItem(StoreItemType.CoinsPackSmall);
			// Prices are the store's display strings and are shown exactly as returned.
			_mediumPackPriceLabel.text = APIManager.Instance.Store.GetPriceForItem(StoreItemType.CoinsPackMedium);
			_bigPackPriceLabel.text = APIManager.Instance.Store.GetPriceForItem(StoreItemType.CoinsPackBig);
			_removeAdsPackPriceLabel.text = APIManager.Instance.Store.GetPriceForItem(StoreItemType.RemoveAds);
			//set coins labels
			SetCoins(_freePackLabel, GlobalSettings.Instance.CoinsRewardForVideoAd);
			// Each amount is formatted into the label's localised text as argument {0}.
			SetCoins(_smallPackLabel, GameDataManager.Instance.GetCoinsForPurchase(StoreItemType.CoinsPackSmall));
			SetCoins(_mediumPackLabel, GameDataManager.Instance.GetCoinsForPurchase(StoreItemType.CoinsPackMedium));
			SetCoins(_bigPackLabel, GameDataManager.Instance.GetCoinsForPurchase(StoreItemType.CoinsPackBig));
			//log
			APIManager.Instance.Analytics.LogShopPopup(LogPopups.Shop, location, button);
			//base
			return base.Show();
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		public override void Init() {
			base.Init();
			_dataQueue = new Queue<PopupShopData>();
		}

		/// <summary>
		/// Handles the android back button.
		/// </summary>
		/// <returns>
		/// The android back button.
		/// </returns>
		public override bool HandleAndroidBackButton() {
			// Back behaves as the cancel button, including the Cancel callback.
			OnCancelButtonClick();
			return true;
		}

		/// <summary>
		/// Ons the buy button on pack00 click.
		/// </summary>
		public void OnBuyButtonPack00Click() {
			// The offerwall is tried first. The rewarded video plays only if ShowOfferwall returns
			// false. BuyPack is never raised for the free pack.
			APIManager.Instance.Analytics.LogShopPopupButton(LogButtons.FreePack);
			if (!SupersonicTempWrapper.Instance.ShowOfferwall()) {
				APIManager.Instance.AdsMediation.ShowRewardedVideo("coins_shop", false);
			}
			Hide();
			ClearHandlers();
		}

		/// <summary>
		/// Ons the buy button on pack01 click.
		/// </summary>
		public void OnBuyButtonPack01Click() {
			APIManager.Instance.Analytics.LogShopPopupButton(LogButtons.SmallPack);
			// BuyPack must run before ClearHandlers, which nulls it.
			Buy(StoreItemType.CoinsPackSmall);
			Hide();
			ClearHandlers();
		}
		
		/// <summary>
		/// Ons the buy button on pack02 click.
		/// </summary>
		public void OnBuyButtonPack02Click() {
			APIManager.Instance.Analytics.LogShopPopupButton(LogButtons.MediumPack);
			Buy(StoreItemType.CoinsPackMedium);
			Hide();
			ClearHandlers();
		}
		
		/// <summary>
		/// Ons the buy button on pack03 click.
		/// </summary>
		public void OnBuyButtonPack03Click() {
			APIManager.Instance.Analytics.LogShopPopupButton(LogButtons.BigPack);
			Buy(StoreItemType.CoinsPackBig);
			Hide();
			ClearHandlers();
		}

		/// <summary>
		/// Ons the remove ads button click.
		/// </summary>
		public void OnRemoveAdsButtonClick() {
			APIManager.Instance.Analytics.LogShopPopupButton(LogButtons.RemoveAds);
			Buy(StoreItemType.RemoveAds);
			Hide();
			ClearHandlers();
		}

		/// <summary>
		/// Ons the restore purchases button click.
		/// </summary>
		public void OnRestorePurchasesButtonClick() {
			APIManager.Instance.Analytics.LogShopPopupButton(LogButtons.RestorePurchases);
			APIManager.Instance.Store.RestorePurchases();
			Hide();
			ClearHandlers();
		}

		/// <summary>
		/// Ons the cancel button click.
		/// </summary>
		public void OnCancelButtonClick() {
			// Cancel runs after Hide but before ClearHandlers, so it still holds the handler from
			// Show.
			APIManager.Instance.Analytics.LogShopPopupButton(LogButtons.Cancel);
			Hide();
			if (Cancel != null) {
				Cancel();
			}
			ClearHandlers();
		}

		/// <summary>
		/// Sets the coins.
		/// </summary>
		/// <param name='label'>
		/// Label.
		/// </param>
		/// <param name='coins'>
		/// Coins.
		/// </param>
		private void SetCoins(UILabel label, int coins) {
			// Re-localising restores the "{0}" template first. Without it, a second Show would
			// format text that already holds a number, and the count would stay stale.
			LocaliseLabel loc = label.GetComponent<LocaliseLabel>();
			if (loc != null) {
				loc.Localize(LocalisationManager.Instance);
			}
			label.text = string.Format(label.text, coins);
		}

		/// <summary>
		/// Buy the specified pack.
		/// </summary>
		/// <param name='pack'>
		/// Pack.
		/// </param>
		private void Buy(StoreItemType pack) {
			if (BuyPack != null) {
				BuyPack(pack);
			}
		}

		/// <summary>
		/// Clears the handlers.
		/// </summary>
		protected override void ClearHandlers() {
			BuyPack = null;
			Cancel = null;
			base.ClearHandlers();
		}

		/// <summary>
		/// Positions the buttons.
		/// </summary>
		/// <param name='buttons'>
		/// Buttons.
		/// </param>
		private void PositionButtons(Transform buttons) {
			// Stacks the active children that have a UIWidget from the top down, centred on
			// totalHeight. Other children keep their position. Halving is integer division, so odd
			// heights lose half a pixel. Heights 100 and 60 give a total of 160. The first button
			// sits at y 80-51=29 and the second at 80-133=-53. Spacing is not part of totalHeight.
			UIWidget widget;
			// Calculate the total height of the container
			int totalHeight = 0;
			foreach (Transform button in buttons) {
				if (button.gameObject.activeSelf) {
					widget = button.GetComponent<UIWidget>();
					if (widget != null) {
						totalHeight += widget.height;
					}
				}
			}
			// Position the buttons
			int current = 0;
			int space = 1;
			foreach (Transform button in buttons) {
				if (button.gameObject.activeSelf) {
					widget = button.GetComponent<UIWidget>();
					if (widget != null) {
						current += (widget.height / 2) + space;
						button.localPosition = new Vector3(0f, totalHeight / 2 - current, 0f);
						current += (widget.height / 2) + space;
					}
				}
			}
		}
	}
}
