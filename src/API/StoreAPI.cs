/*
 * Keeps the four products the game sells and connects each store chosen through UseAPI to them. It
 * turns a store's purchase callback into coins or ads removal, followed by a result popup. Only
 * the first chosen store prices items and takes purchases, while restoring goes through every
 * store. The coins shop popup calls back into PurchaseItem with the product type.
 */
using System.Collections.Generic;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.UserInterface.Popups;

namespace Tortavel.Kubiko.API
{
	/// <summary>
	/// In-app purchases. A paid coins pack adds its coins, a paid RemoveAds turns ads off; every
	/// finished purchase shows the transaction result popup. Prices and purchases go through the
	/// first chosen store.
	/// </summary>
	public class StoreAPI : APIGroup
	{
		private List<StoreItem> _items = new List<StoreItem>
		{
			new StoreItem("coins_pack_small", StoreItemType.CoinsPackSmall),
			new StoreItem("coins_pack_medium", StoreItemType.CoinsPackMedium),
			new StoreItem("coins_pack_big", StoreItemType.CoinsPackBig),
			new StoreItem("remove_ads", StoreItemType.RemoveAds)
		};
		private List<IStoreWrapperInterface> _stores = new List<IStoreWrapperInterface>();

		public StoreAPI() : base(APIs.AppleStoreKit, APIs.UnityIAPs)
		{
		}

		protected override void Use(APIs api)
		{
			IStoreWrapperInterface store;
			if (api == APIs.AppleStoreKit)
				store = new StoreKitWrapper();
			else
				store = UnityIAPsWrapper.Instance;
			// Every chosen store reports to this one handler, so a purchase or restore finished in
			// any of them is credited the same way.
			store.PurchaseProcessFinished += OnPurchaseProcessFinished;
			store.GetProductsListFromServer(_items);
			_stores.Add(store);
		}

		public void ShowCoinsShop(LogScreens screen, LogButtons button)
		{
			PopupManager.Instance.ShowPopupCoinsShop(PurchaseItem, null, screen, button);
		}

		public void ShowNotEnoughCoinsPopup()
		{
			PopupManager.Instance.ShowNotEnoughCoinsPopup(null, null);
		}

		/// <summary>
		/// The store's price text, or "--" with no store.
		/// </summary>
		public string GetPriceForItem(StoreItemType type)
		{
			if (_stores.Count == 0)
				return "--";
			// GetItem finds the product by type, and each of the four types has exactly one entry
			// in _items.
			return _stores[0].GetLocalisedPriceForItemWithID(GetItem(type).ID);
		}

		public void RestorePurchases()
		{
			foreach (IStoreWrapperInterface store in _stores)
				store.RestorePurchases();
		}

		private void PurchaseItem(StoreItemType type)
		{
			if (_stores.Count > 0)
				_stores[0].PurchaseItem(GetItem(type));
		}

		private void OnPurchaseProcessFinished(string id, bool paid)
		{
			// An id that none of the four products has is ignored, and no popup is shown for it.
			StoreItem item = _items.Find(i => i.ID == id);
			if (item == null)
				return;
			if (paid)
			{
				// Removing ads is saved at once. A coins pack's amount comes from the game
				// catalogue through GetCoinsForPurchase for its type.
				if (item.Type == StoreItemType.RemoveAds)
				{
					PlayerDataManager.Instance.DisableAds();
					PlayerDataManager.Instance.Save();
				}
				else
					PlayerDataManager.Instance.Wallet.AddCoins(GameDataManager.Instance.GetCoinsForPurchase(item.Type), true);
			}
			// Shown for paid and unpaid results alike.
			PopupManager.Instance.ShowTransactionResultPopup(null, paid);
		}

		private StoreItem GetItem(StoreItemType type)
		{
			return _items.Find(i => i.Type == type);
		}
	}
}
