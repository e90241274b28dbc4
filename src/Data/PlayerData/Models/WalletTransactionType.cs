namespace Tortavel.Kubiko.Data.PlayerData.Models
{
	/// <summary>
	/// Debit adds coins to the wallet, Credit takes them.
	/// </summary>
	public enum WalletTransactionType
	{
		Debit,
		Credit
	}
}
