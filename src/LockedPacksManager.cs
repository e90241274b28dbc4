/*
 * Loads remote-tunable game settings and a list of time-locked level packs from JSON, and runs the
 * flow for buying early access to a locked pack with coins. Init first parses a bundled
 * defaultRemoteJSON resource, then registers for Heyzap network callbacks. Once the Heyzap network
 * reports it is initialized, its remote data is parsed over those defaults. ParseJSON pushes each
 * recognised value into GlobalSettings and rebuilds the pack list. An unlock request stores the
 * pack id and callback in fields and shows a confirm popup; the popup's confirm or cancel handler
 * then consumes that pending state, so one request is tracked at a time.
 */
using UnityEngine;
using Tortavel.ToolKit;
using Tortavel.Kubiko.UserInterface.Popups;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.Data.GameData.Models;
using Tortavel.Kubiko.Data.PlayerData;
using System.Collections.Generic;
using Tortavel.Kubiko.API;
using LitJson;
using Heyzap;
using Tortavel.Kubiko.Settings;
using System;

public class LockedPacksManager : SimpleSingleton<LockedPacksManager> {

    private const string jsonKeyCoinsReward = "coins_reward";
    private const string jsonKeyRaitingReward = "coins_reward_for_raiting";
    private const string jsonKeyCoinsPackSmall = "coins_pack_small";
    private const string jsonKeyCoinsPackMedium = "coins_pack_medium";
    private const string jsonKeyCoinsPackBig = "coins_pack_big";
    private const string jsonKeySupersonicOfferwallChance = "supersonic_offerfall";
    private const string jsonKeyHintPrice = "hint_price";
    private const string jsonKeyLockedPacks = "locked_packs";

    private const string jsonKeyID = "id";
    private const string jsonKeyYear = "year";
    private const string jsonKeyMonth = "month";
    private const string jsonKeyDay = "day";
    private const string jsonKeyPrice = "price";
    private const string jsonKeyLocked = "locked";

    /// <summary>
    /// Boolean key whose value is passed straight to SetGraphicsQuality.
    /// </summary>
    private const string jsonGraphics = "graphics_high";

    /// <summary>
    /// Id of the pack awaiting confirmation; 0 while no request is pending.
    /// </summary>
    private int _packToUnlock;

    /// <summary>
    /// Callback for the pending request, invoked with the pack id after a successful purchase.
    /// </summary>
    private Action<int> LevelPackUnlocked;

    /// <summary>
    /// Filled only by ParseJSON; a pack absent from this list counts as not locked.
    /// </summary>
    private List<LockedPackData> _lockedPacks;

    public LockedPacksManager()
    {
        _lockedPacks = new List<LockedPackData>();
    }


	/// <summary>
	/// Without the bundled resource the pack list stays empty until remote data arrives. The
	/// listener is registered after the local parse, so any later remote values replace the bundled
	/// defaults.
	/// </summary>
	public void Init()
	{
		TextAsset textAsset = Resources.Load<TextAsset> ("defaultRemoteJSON");

		if(textAsset != null)
		{
			ParseJSON(textAsset.text);
		}
		HeyzapAds.SetNetworkCallbackListener (NetworkCallbackListener);
	}

    /// <summary>
    /// An id not in the list does nothing: no analytics, no popup and no stored state. The popup
    /// receives the pack's price and the player's current balance.
    /// </summary>
    public void AskPlayerToUnlockPopup(int id, Action<int> LevelPackUnlockedCallback)
    {
        LockedPackData data = GetPackWithID(id);

        if (data != null)
        {
            _packToUnlock = id;
            LevelPackUnlocked = LevelPackUnlockedCallback;
            SimpleSingleton<APIManager>.Instance.Analytics.LogLevelPackUnlockRequest(id);
            PopupManager.Instance.ShowPopupHintUseConfirm(UnlockPackConfirmed,
                                                          UnlockPackCanceled,
                                                          "POPUP_UNLOCK_PACK_HEADER",
                                                          data.UnlockPrice,
                                                          PlayerDataManager.Instance.Wallet.Coins);
        }
    }

    /// <summary>
    /// True for any listed pack, whether it is locked or not.
    /// </summary>
    public bool IncludesLevelPack(int id)
    {
        return ContainsPackWithID(id);
    }

    /// <summary>
    /// Unlisted ids report false, the same answer as an open pack.
    /// </summary>
    public bool IsLevelPackLocked(int id)
    {
        LockedPackData data = GetPackWithID(id);

        if (data != null)
            return data.Locked;
        else
            return false;
    }

    /// <summary>
    /// Fills the localised LABEL_UNLOCKS_IN template with the day count LockedPackData reports
    /// until unlock; unlisted ids give an empty string.
    /// </summary>
    public string GetLockString(int id)
    {
        LockedPackData data = GetPackWithID(id);

        if (data != null)
        {
            string unlockString = SimpleSingleton<LocalisationManager>.Instance.Get("LABEL_UNLOCKS_IN", LocalisationPages.General);

            return string.Format(unlockString, data.GetDaysTillPackUnlock());
        }
        else
            return string.Empty;
    }

    #region Player confirmed unlock
    /// <summary>
    /// Looks the pack up again by the stored id, because remote data may rebuild the list while the
    /// popup is open; if the pack is gone, nothing is charged. UseCoins performs the balance check
    /// and the save. On success the pack is marked purchased and the caller is notified; otherwise
    /// a not-enough-coins popup is shown. The pending state is cleared in every case.
    /// </summary>
    private void UnlockPackConfirmed()
    {
        LockedPackData data = GetPackWithID(_packToUnlock);

        if (data != null)
        {
            if (PlayerDataManager.Instance.Wallet.UseCoins(data.UnlockPrice))
            {
                SimpleSingleton<APIManager>.Instance.Analytics.LogLevelPackUnlock(_packToUnlock, data.UnlockPrice, true);

                data.Purchase();

                if (LevelPackUnlocked != null)
                {
                    LevelPackUnlocked(_packToUnlock);
                }
            }
            else
            {
                SimpleSingleton<APIManager>.Instance.Analytics.LogLevelPackUnlock(_packToUnlock, data.UnlockPrice, false);
                PopupManager.Instance.ShowNotEnoughCoinsPopup(null, null);
            }
        }

        LevelPackUnlocked = null;
        _packToUnlock = 0;
    }

    /// <summary>
    /// Only the id is reset; the stored callback stays until the next request overwrites it.
    /// </summary>
    private void UnlockPackCanceled()
    {
        _packToUnlock = 0;
    }
    #endregion

    /// <summary>
    /// Reacts only to the Heyzap network's INITIALIZED callback and ignores every other network and
    /// event.
    /// </summary>
    private void NetworkCallbackListener(string network, string callback)
    {
        if (network.Equals(HeyzapAds.Network.HEYZAP) && callback.Equals(HeyzapAds.NetworkCallback.INITIALIZED))
        {
            Debug.Log("Remote data: " + HeyzapAds.GetRemoteData());
            ParseJSON(HeyzapAds.GetRemoteData());
        }
    }

    /// <summary>
    /// Returns the first pack with a matching id, or null; any later duplicates of that id are
    /// never reached.
    /// </summary>
    private LockedPackData GetPackWithID(int id)
    {
        foreach (LockedPackData data in _lockedPacks)
        {
            if (data.ID == id)
                return data;
        }

        return null;
    }

    private bool ContainsPackWithID(int id)
    {
        return GetPackWithID(id) == null ? false : true;
    }

    /// <summary>
    /// Every setting is optional. Each is applied only when its key exists, is non-null and has the
    /// expected LitJson type, so a missing or mistyped value leaves the current GlobalSettings
    /// value untouched. Numbers are read by formatting the JsonData back to text and parsing that
    /// text.
    /// </summary>
    private void ParseJSON(string jsonText)
    {
        JsonData jsonData = JsonMapper.ToObject(jsonText);

        //NOTE: parse graphics info
        if (jsonData.ContainsKey(jsonGraphics) && jsonData[jsonGraphics] != null && jsonData[jsonGraphics].IsBoolean == true)
        {
            bool graphics = bool.Parse(jsonData[jsonGraphics].ToString());
            GlobalSettings.Instance.SetGraphicsQuality(graphics);
            
        }

        //NOTE: new amount of coins for vodeo ad
        if (jsonData.ContainsKey(jsonKeyCoinsReward) && jsonData[jsonKeyCoinsReward] != null && jsonData[jsonKeyCoinsReward].IsInt == true)
        {
            int reward = int.Parse(jsonData[jsonKeyCoinsReward].ToString());
            Debug.Log("New coins reward amount for video ads: " + reward);
            GlobalSettings.Instance.SetCoinsRewardForVideoAd(reward);
        }

        //NOTE: new amount of coins for rating the app
        if (jsonData.ContainsKey(jsonKeyRaitingReward) && jsonData[jsonKeyRaitingReward] != null && jsonData[jsonKeyRaitingReward].IsInt == true)
        {
            int reward = int.Parse(jsonData[jsonKeyRaitingReward].ToString());
            Debug.Log("New coins reward amount for rating the app: " + reward);
            GlobalSettings.Instance.SetCoinsRewardForRating(reward);
        }

        //NOTE: parse coin packs
        int coins = 0;
        if (jsonData.ContainsKey(jsonKeyCoinsPackSmall) && jsonData[jsonKeyCoinsPackSmall] != null && jsonData[jsonKeyCoinsPackSmall].IsInt == true)
        {
            coins = int.Parse(jsonData[jsonKeyCoinsPackSmall].ToString());
            GlobalSettings.Instance.SetSmallCoinsPack(coins);
        }

        if (jsonData.ContainsKey(jsonKeyCoinsPackMedium) && jsonData[jsonKeyCoinsPackMedium] != null && jsonData[jsonKeyCoinsPackMedium].IsInt == true)
        {
            coins = int.Parse(jsonData[jsonKeyCoinsPackMedium].ToString());
            GlobalSettings.Instance.SetMediumCoinsPack(coins);
        }

        if (jsonData.ContainsKey(jsonKeyCoinsPackBig) && jsonData[jsonKeyCoinsPackBig] != null && jsonData[jsonKeyCoinsPackBig].IsInt == true)
        {
            coins = int.Parse(jsonData[jsonKeyCoinsPackBig].ToString());
            GlobalSettings.Instance.SetBigCoinsPack(coins);
        }

        //NOTE: new chance for supersonic to appear
        if (jsonData.ContainsKey(jsonKeySupersonicOfferwallChance) && jsonData[jsonKeySupersonicOfferwallChance] != null && jsonData[jsonKeySupersonicOfferwallChance].IsDouble == true)
        {
            // Applied only when LitJson reads the value as a double, such as 0.25.
            float chance = float.Parse(jsonData[jsonKeySupersonicOfferwallChance].ToString());
            Debug.Log("Supersonic chance: " + chance);
            GlobalSettings.Instance.SetSupersonicChance(chance);
        }

        //NOTE: new hint price
        if (jsonData.ContainsKey(jsonKeyHintPrice) && jsonData[jsonKeyHintPrice] != null && jsonData[jsonKeyHintPrice].IsInt == true)
        {
            int requestedPrice = int.Parse(jsonData[jsonKeyHintPrice].ToString());
            Debug.Log("New price for hints: " + requestedPrice);
            GlobalSettings.Instance.SetHintPrice((requestedPrice));
        }

        //NOTE: parse locked packs
        if (jsonData.ContainsKey(jsonKeyLockedPacks) && jsonData[jsonKeyLockedPacks] != null && jsonData[jsonKeyLockedPacks].IsArray == true)
        {
            // The list is replaced only when remote data holds one.
            _lockedPacks.Clear();
            // Each array entry becomes one LockedPackData; a missing or mistyped field takes a
            // default value instead of the entry being skipped.
            for (int i = 0; i < jsonData[jsonKeyLockedPacks].Count; i++)
            {
                int id;
                int year;
                int month;
                int day;
                int price;
                bool locked;

                if (jsonData[jsonKeyLockedPacks][i].ContainsKey(jsonKeyID) && jsonData[jsonKeyLockedPacks][i][jsonKeyID].IsInt == true)
                {
                    id = int.Parse(jsonData[jsonKeyLockedPacks][i][jsonKeyID].ToString());
                }
                else
                {
                    id = 0;
                }

                //NOTE: date of the pack's unlock
                if (jsonData[jsonKeyLockedPacks][i].ContainsKey(jsonKeyYear) && jsonData[jsonKeyLockedPacks][i][jsonKeyYear].IsInt == true)
                {
                    year = int.Parse(jsonData[jsonKeyLockedPacks][i][jsonKeyYear].ToString());
                }
                else
                {
                    // Missing date parts default to year 2000, month 1 and day 1, so an entry that
                    // gives only year 2030 gets 1 January 2030.
                    year = 2000;
                }

                if (jsonData[jsonKeyLockedPacks][i].ContainsKey(jsonKeyMonth) && jsonData[jsonKeyLockedPacks][i][jsonKeyMonth].IsInt == true)
                {
                    month = int.Parse(jsonData[jsonKeyLockedPacks][i][jsonKeyMonth].ToString());
                }
                else
                {
                    month = 1;
                }

                if (jsonData[jsonKeyLockedPacks][i].ContainsKey(jsonKeyDay) && jsonData[jsonKeyLockedPacks][i][jsonKeyDay].IsInt == true)
                {
                    day = int.Parse(jsonData[jsonKeyLockedPacks][i][jsonKeyDay].ToString());
                }
                else
                {
                    day = 1;
                }

                if (jsonData[jsonKeyLockedPacks][i].ContainsKey(jsonKeyPrice) && jsonData[jsonKeyLockedPacks][i][jsonKeyPrice].IsInt == true)
                {
                    price = int.Parse(jsonData[jsonKeyLockedPacks][i][jsonKeyPrice].ToString());
                }
                else
                {
                    // An entry without a valid integer price costs 10 coins.
                    price = 10;
                }

                if (jsonData[jsonKeyLockedPacks][i].ContainsKey(jsonKeyLocked) && jsonData[jsonKeyLockedPacks][i][jsonKeyLocked].IsBoolean == true)
                {
                    locked = bool.Parse(jsonData[jsonKeyLockedPacks][i][jsonKeyLocked].ToString());
                }
                else {
                    // Without a boolean locked flag, the pack is still listed but reported as
                    // open.
                    locked = false;
                }

                _lockedPacks.Add(new LockedPackData(id, year, month, day, price, locked));
            }
        }
    }
}
