/*
 * Records one wallet change with a random UUID. The amount's magnitude is stored as given and its
 * sign is kept separately, then applied whenever Amount is read.
 */
using System;
using UnityEngine;

namespace Tortavel.Kubiko.Data.PlayerData.Models
{
	[SerializeAll]
	public class WalletTransaction : ISyncModelInterface<WalletTransaction>
	{
		private string _uuid;
		private int _amount;
		private int _type;

		/// <summary>
		/// An instance built this way has no UUID and reads Amount 0.
		/// </summary>
		public WalletTransaction()
		{
		}

		public WalletTransaction(int amount, WalletTransactionType type) : this()
		{
			_uuid = System.Guid.NewGuid().ToString();
			_amount = amount;

			// Debit stores sign +1 and Credit -1, so a 5-coin credit reads Amount -5; any other
			// type leaves the sign at 0 and Amount at 0.
			switch (type) {
			case WalletTransactionType.Debit:
				_type = 1;
				break;
			case WalletTransactionType.Credit:
				_type = -1;
				break;
			}
		}

		public void Merge (WalletTransaction data)
		{
		}

		public string UUID {
			get {
				return _uuid;
			}
		}

		public int Amount {
			get {
				return _amount * _type;
			}
		}
	}
}
