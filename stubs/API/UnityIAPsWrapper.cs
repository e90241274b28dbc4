// Stands in for the Unity IAP billing service of the Google Play build. It charges nothing: every
// purchase answers unpaid unless the host's own call sets AnswerPaid, and it has no prices until
// the host hands it the store's product list (ReceiveProductsList).
using System;
using System.Collections.Generic;

namespace Tortavel.Kubiko.API
{
	public class UnityIAPsWrapper : APIWrapper<UnityIAPsWrapper>, IStoreWrapperInterface
	{
		public event Action<String, bool> PurchaseProcessFinished;

		/// <summary>
		/// Host switch: purchases answer paid while it is set.
		/// </summary>
		public bool AnswerPaid;

		private List<StoreItem> _products;
		private Dictionary<string, string> _prices;
		private List<string> _owned;

		protected override void Setup()
		{
			_prices = new Dictionary<string, string>();
			_owned = new List<string>();
		}

		public void PurchaseItem(StoreItem item)
		{
			bool paid = AnswerPaid;
			// Only RemoveAds stays owned; coins packs are used up.
			if (paid && item.Type == StoreItemType.RemoveAds && !_owned.Contains(item.ID))
				_owned.Add(item.ID);
			if (PurchaseProcessFinished != null)
				PurchaseProcessFinished(item.ID, paid);
		}

		/// <summary>
		/// Answers each owned product again as paid.
		/// </summary>
		public void RestorePurchases()
		{
			foreach (string id in _owned.ToArray())
			{
				if (PurchaseProcessFinished != null)
					PurchaseProcessFinished(id, true);
			}
		}

		public void GetProductsListFromServer(List<StoreItem> products)
		{
			_products = products;
		}

		public String GetLocalisedPriceForItemWithID(String id)
		{
			string price;
			return _prices.TryGetValue(id, out price) ? price : "--";
		}

		/// <summary>
		/// Host call: the store's answer to the product list request, the price text of each
		/// product id. Products that were not asked for are left out.
		/// </summary>
		public void ReceiveProductsList(Dictionary<string, string> prices)
		{
			foreach (KeyValuePair<string, string> price in prices)
			{
				if (_products != null && _products.Exists(p => p.ID == price.Key))
					_prices[price.Key] = price.Value;
			}
			SendInitializedEvent();
		}

		protected override void CreateEventListeners()
		{
		}

		protected override void RemoveEventListeners()
		{
		}
	}
}
