using System;
using System.Collections.Generic;

namespace Tortavel.Kubiko.API
{
	/// <summary>
	/// The outside services an API group can be set to use. None, the default, is none of them.
	/// </summary>
	public enum APIs
	{
		None,
		Facebook,
		Twitter,
		Email,
		Generic,
		AppleStoreKit,
		UnityIAPs,
		AppleGameCenter,
		GoogleGameServices,
		AppleICloud,
		UnityAnalytics,
		HeyZap
	}

	/// <summary>
	/// OnlyFirst uses the first listed API the group has; Select uses every listed one it has.
	/// </summary>
	public enum MultipleAPIUseMode
	{
		OnlyFirst,
		Select
	}

	public enum StoreItemType
	{
		CoinsPackSmall,
		CoinsPackMedium,
		CoinsPackBig,
		RemoveAds
	}

	public enum SocialMedia
	{
		Facebook,
		Twitter,
		Email
	}

	public enum SocialAction
	{
		ShareGame,
		ShareLevelScreenshot
	}

	/// <summary>
	/// The currency sharing pays in; None pays nothing.
	/// </summary>
	public enum SocialSharingReward
	{
		None,
		Coins
	}

	public enum LogScreens
	{
		Menu,
		Game
	}

	public enum LogPopups
	{
		Shop
	}

	public enum LogButtons
	{
		CoinsShop,
		GetMoreCoins,
		NotEnoughCoins,
		FreePack,
		SmallPack,
		MediumPack,
		BigPack,
		RemoveAds,
		RestorePurchases,
		Cancel,
		RateNow,
		RateLater,
		NeverAsk
	}

	/// <summary>
	/// A product of the store: its id there and what it is in the game.
	/// </summary>
	public class StoreItem
	{
		public readonly string ID;
		public readonly StoreItemType Type;

		public StoreItem(string id, StoreItemType type)
		{
			ID = id;
			Type = type;
		}
	}

	/// <summary>
	/// What the store group asks of a store service. A purchase ends in PurchaseProcessFinished
	/// with the product id and whether it was paid.
	/// </summary>
	public interface IStoreWrapperInterface
	{
		event Action<String, bool> PurchaseProcessFinished;
		void PurchaseItem(StoreItem item);
		void RestorePurchases();
		void GetProductsListFromServer(List<StoreItem> products);
		String GetLocalisedPriceForItemWithID(String id);
	}

	/// <summary>
	/// What the score group asks of a leaderboards and achievements service.
	/// </summary>
	public interface IScoreWrapperInterface
	{
		void UnlockAchievement(int achievementID);
		void RestoreAchievement(int achievementID);
		void SubmitScore(int score, int leaderboardID);
		bool LoggedIn { get; }
	}
}
