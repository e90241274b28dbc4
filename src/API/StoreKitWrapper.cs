/*
 * Serves store prices per item ID from three string maps keyed by that ID, created empty in Setup,
 * and answers every lookup only after SendProductsListReceivedEvent sets the received flag. Until
 * then, and for IDs absent from a map, the getters return fixed fallbacks: "--", "USD" or zero.
 * That method sets the flag, raises ProductsListReceivedFromServer, then signals initialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tortavel.Kubiko.API {
    public class StoreKitWrapper : APIWrapper<StoreKitWrapper>, IStoreWrapperInterface {
		#region Events
		public event Action<String> PurchaseProcessStarted;
		public event Action<String, bool> PurchaseProcessFinished;
		public event Action ProductsListReceivedFromServer;
		#endregion
		
		Dictionary<string, string> _formattedPrices;
		Dictionary<string, string> _currencies;
		Dictionary<string, string> _prices;
		/// <summary>
		/// Stays false until SendProductsListReceivedEvent runs; the getters ignore the maps while
		/// it is false.
		/// </summary>
		Boolean _pricesReceived;
		
		protected override void Setup() {
			_formattedPrices = new Dictionary<string, string>();
			_currencies = new Dictionary<string, string>();
			_prices = new Dictionary<string, string>();
			_pricesReceived = false;
		}
		
		#region Core
        public void PurchaseItem(StoreItem item) {
        }	

		public void RestorePurchases() {
        }

		public void GetProductsListFromServer(List<StoreItem> products) {
		}
		#endregion
		
		#region Getters
		/// <summary>
		/// Returns "--" both before prices arrive and for an unknown ID, so callers cannot tell
		/// these cases apart.
		/// </summary>
		public String GetLocalisedPriceForItemWithID(String id) {
			if (_pricesReceived) {
				if (_formattedPrices.ContainsKey(id)) {
					return _formattedPrices[id];
				}
				return "--";
			}
			return "--";
		}

		public String GetCurrencyIDForItemWithID(String id) {
			if (_pricesReceived) {
				if (_currencies.ContainsKey(id)) {
					return _currencies[id];
				}
				return "USD";
			}
			return "USD";
		}
		
		public Decimal GetDecimalPriceForItemWithID(String id) {
			if (_pricesReceived) {
				if (_prices.ContainsKey(id)) {
					Decimal parsedPrice = new Decimal(0);
					// Parses with the current culture's number format; for example, text "abc"
					// fails and yields 0, as do a missing ID and the not-yet-received state.
					if (Decimal.TryParse(_prices[id], out parsedPrice)) {
						return parsedPrice;
					}
					return new Decimal(0);
				}
				return new Decimal(0);
			}
			return new Decimal(0);
		}
		#endregion
		
		#region Listeners and callbacks
		protected override void CreateEventListeners()
        {
        }

		protected override void RemoveEventListeners()
        {
        }
		
		private void SendProductsListReceivedEvent() {
			// Set before raising the event so handlers that call the getters already get real
			// values.
			_pricesReceived = true;
			if (ProductsListReceivedFromServer != null) {
				ProductsListReceivedFromServer();
			}
			SendInitializedEvent();
		}
		
		private void SendPurchaseProcessFinishedEvent(StoreItem item, Boolean result) {
                }
        #endregion
    }
}
