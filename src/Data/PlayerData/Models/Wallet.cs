/*
 * Keeps a coin balance as a start amount plus a list of transactions rather than a stored total.
 * This lets another wallet be combined by merging transaction lists by UUID. AddCoins appends a
 * transaction directly, while UseCoins appends one only after a balance check. Both of them, like
 * Merge, raise OnWalletBalanceUpdated so listeners can refresh. Saving goes through
 * PlayerDataManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tortavel.Kubiko.Data.GameData.Models;
using Tortavel.Kubiko.Settings;
using Tortavel.ToolKit;


namespace Tortavel.Kubiko.Data.PlayerData.Models
{
    [SerializeAll]
    public class Wallet
    {
        private int _coins;
        private int _startBalance;

        private List<WalletTransaction> _transactions;

        public Wallet()
        {
            // Read from GlobalSettings when the wallet is constructed; Coins adds every
            // transaction's amount on top of it.
            _startBalance = GlobalSettings.Instance.StartCoinsBalance;

            _transactions = new List<WalletTransaction>();
        }

        public void Reset()
        { }

        /// <summary>
        /// For each incoming transaction, an entry here with the same UUID is merged in place;
        /// otherwise the incoming object itself is appended. The event fires once after the loop,
        /// and nothing is saved here.
        /// </summary>
        public void Merge(Wallet wallet)
        {
            ZedLogger.Log("Merging wallets", LoggerContext.iCloud);

            for (int i = 0; i < wallet.Transactions.Count; i++)
            {
                WalletTransaction transaction = wallet.Transactions[i];
                WalletTransaction currentTransaction = GetTransactionWithUUID(transaction.UUID);

                if (currentTransaction == null)
                {
                    Transactions.Add(transaction);
                }
                else
                {
                    currentTransaction.Merge(transaction);
                }
            }

            if (OnWalletBalanceUpdated != null)
            {
                OnWalletBalanceUpdated();
            }
        }

        /// <summary>
        /// Linear search by UUID; returns null when no transaction matches.
        /// </summary>
        private WalletTransaction GetTransactionWithUUID(string uuid)
        {
            for (int i = 0; i < Transactions.Count; i++)
            {
                if (Transactions[i].UUID.Equals(uuid))
                {
                    return Transactions[i];
                }
            }

            return null;
        }

        public void AddCoins(int amount, bool saveGame)
        {
            _transactions.Add(new WalletTransaction(amount, WalletTransactionType.Debit));

            if (saveGame)
                PlayerDataManager.Instance.Save();

            if (OnWalletBalanceUpdated != null)
            {
                OnWalletBalanceUpdated();
            }
        }

        public bool UseCoins(int amount)
        {
            // With too few coins it returns false without recording a transaction, saving or
            // raising the event; a successful spend always saves.
            if (HasEnoughCoins(amount))
            {
                _transactions.Add(new WalletTransaction(amount, WalletTransactionType.Credit));

                PlayerDataManager.Instance.Save();

                if (OnWalletBalanceUpdated != null)
                {
                    OnWalletBalanceUpdated();
                }

                return true;
            }

            return false;
        }

        public bool HasEnoughCoins(int amount)
        {
            // An amount equal to the balance passes: Coins 10 and amount 10 gives true.
            return Coins >= amount;
        }

        [DoNotSerialize]
        public event Action OnWalletBalanceUpdated;

        public List<WalletTransaction> Transactions
        {
            get { return _transactions; }
        }

        public int Coins
        {
            get
            {
                // Recomputed on every read by summing amounts. A start of 100 with amounts 50 and
                // -30 gives 120; each amount's sign comes from WalletTransaction.
                int coins = _startBalance;

                foreach (WalletTransaction transaction in _transactions)
                {
                    coins += transaction.Amount;
                }

                return coins;
            }
        }
    }
}
