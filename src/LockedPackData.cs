using System;
using Tortavel.Kubiko.Data.PlayerData;

/// <summary>
/// A level pack that opens on a date, or earlier when the player pays its price in coins.
/// </summary>
public class LockedPackData
{
	private int _id;
	private DateTime _unlockDate;
	private int _unlockPrice;
	private bool _locked;

	public LockedPackData(int id, int year, int month, int day, int price, bool locked)
	{
		_id = id;
		_unlockDate = new DateTime(year, month, day);
		_unlockPrice = price;
		_locked = locked;
	}

	/// <summary>
	/// Whole days left until the unlock date, counting a part day as one; 0 once it has come.
	/// </summary>
	public int GetDaysTillPackUnlock()
	{
		return Math.Max(0, (int)Math.Ceiling((_unlockDate - DateTime.Now).TotalDays));
	}

	/// <summary>
	/// Opens the pack in the player's data and saves. The caller takes the coins first.
	/// </summary>
	public void Purchase()
	{
		PlayerDataManager.Instance.UnlockLevelPack(_id, true, true);
	}

	public int ID
	{
		get { return _id; }
	}

	public int UnlockPrice
	{
		get { return _unlockPrice; }
	}

	/// <summary>
	/// A pack listed as locked stays so until its date.
	/// </summary>
	public bool Locked
	{
		get { return _locked && DateTime.Now < _unlockDate; }
	}
}
