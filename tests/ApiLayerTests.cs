/*
 * Drives the game's API layer (store, free coins, ads between levels, scores, cloud sync, sharing
 * and rate-me prompts) through the popups and singletons a scene would hold. It then checks what
 * reached the outside services by reading the lists the service classes record: analytics events,
 * ad and offerwall calls, composed mails and opened URLs. Tests that need popups call Scene first
 * and then fetch each popup from the manager's fields by its type. Handlers are called directly or
 * by name, and EngineLoop.Run lets engine time pass so that popups finish opening and closing
 * before the asserts. Each test expects those recorded lists to hold only what its own steps add.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Tortavel.ToolKit;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.Data.PlayerData.Models;
using Tortavel.Kubiko.UserInterface.Home;
using Tortavel.Kubiko.UserInterface.Popups;
using Heyzap;
using Xunit;

/// <summary>
/// The API layer's jobs, run through the popups as a scene holds them.
/// </summary>
public class ApiLayerTests : TestHost
{
	/// <summary>
	/// Instance members of any access, so that private popup fields and non-public click handlers
	/// are found; static members are left out.
	/// </summary>
	const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>The popup manager with every popup and its widgets, as the scene has them.</summary>
	static PopupManager Scene()
	{
		// The settings come first, as at start, and choose the APIs.
		GlobalSettings.Instance.Init();
		// Build is given the component type and returns the created component, cast here to the
		// manager that Init then sets up with its popups.
		PopupManager manager = (PopupManager)Build(new GameObject("Popups"), typeof(PopupManager));
		manager.Init();
		return manager;
	}

	static T Popup<T>(PopupManager manager) where T : Popup
	{
		// Takes the first instance field of PopupManager whose declared type is exactly T, so a
		// field typed as a base or derived popup class never matches. If no field matches, First
		// throws and the test fails there.
		return (T)typeof(PopupManager).GetFields(All).First(f => f.FieldType == typeof(T)).GetValue(manager);
	}

	/// <summary>Calls a handler by name, as NGUI does.</summary>
	static void Click(object o, string handler)
	{
		// GetMethod returns null for a missing name and throws if the name is overloaded, and
		// Invoke passes no arguments, so the handler must be a single parameterless method.
		o.GetType().GetMethod(handler, All).Invoke(o, null);
	}

	static bool Shown(Component popup)
	{
		// Reads only the popup's own active flag, not whether its parents are active, so a popup
		// counts as shown even if the object above it is off.
		return popup.gameObject.activeSelf;
	}

	static Wallet Wallet
	{
		// Fetched anew on every use rather than kept, so the asserts see whichever wallet the
		// manager holds at that moment, including after cloud data has been merged in.
		get { return PlayerDataManager.Instance.Wallet; }
	}

	[Fact]
	public void BuildSettings_GooglePlayLinksApisAndCrashReporting()
	{
		GlobalSettings settings = GlobalSettings.Instance;

		Assert.Equal(BuildType.GooglePlay, settings.BuildType);
		Assert.StartsWith("https://play.google.com/store/apps/details?id=", settings.StoreURL);
		Assert.Equal(settings.StoreURL, settings.ShareURL);
		Assert.StartsWith("https://play.google.com/store/apps/developer", settings.MoreGamesURL);
		Assert.True(settings.AdsEnabled && settings.IAPEnabled && !settings.GiftAppEnabled);
		Assert.Equal("v1.2.2 (545)", UnityEngine.CrashLog.CrashReporting.Version);
		Assert.Equal("Google Play", UnityEngine.CrashLog.CrashReporting.Platform);
		// Analytics, store, score and mail are the Google Play services.
		APIManager.Instance.Analytics.LogScreen(LogScreens.Menu);
		Assert.Equal(new[] { "screen name=Menu" }, UnityAnalyticsService.Events);
		// No product list has been received in this test, so the store gives the "--" price
		// placeholder.
		Assert.Equal("--", APIManager.Instance.Store.GetPriceForItem(StoreItemType.CoinsPackSmall));
		Assert.False(APIManager.Instance.Score.LoggedIn);
	}

	[Fact]
	public void CoinsShop_ShowsPacksAndAnUnpaidPurchaseAddsNothing()
	{
		PopupManager popups = Scene();
		PopupShop shop = Popup<PopupShop>(popups);
		// Each pack label is set to "{0}" so that, after the shop fills it in, it holds only the
		// pack's coin amount: 20, 300, 1000 and 10000.
		foreach (string label in new[] { "_freePackLabel", "_smallPackLabel", "_mediumPackLabel", "_bigPackLabel" })
			Get<UILabel>(shop, label).text = "{0}";
		int coins = Wallet.Coins;

		APIManager.Instance.Store.ShowCoinsShop(LogScreens.Menu, LogButtons.CoinsShop);

		Assert.True(Shown(shop));
		Assert.Equal("--", Get<UILabel>(shop, "_smallPackPriceLabel").text);
		Assert.Equal("20", Get<UILabel>(shop, "_freePackLabel").text);
		Assert.Equal("300", Get<UILabel>(shop, "_smallPackLabel").text);
		Assert.Equal("1000", Get<UILabel>(shop, "_mediumPackLabel").text);
		Assert.Equal("10000", Get<UILabel>(shop, "_bigPackLabel").text);
		Assert.True(Get<GameObject>(shop, "_removeAdsButton").activeSelf && Get<GameObject>(shop, "_restorePurchasesButton").activeSelf);

		// The store wrapper is never told to answer paid in this test, so this purchase ends with
		// the failure label and the wallet keeps the same coins.
		shop.OnBuyButtonPack02Click();
		// One second of engine time lets the shop close and the result popup open before the
		// asserts run.
		EngineLoop.Run(1f);

		PopupTransactionResult result = Popup<PopupTransactionResult>(popups);
		Assert.True(!Shown(shop) && Shown(result));
		Assert.True(Get<UILabel>(result, "_failureLabel").gameObject.activeSelf);
		Assert.False(Get<UILabel>(result, "_successLabel").gameObject.activeSelf);
		Assert.Equal(coins, Wallet.Coins);
	}

	[Fact]
	public void CoinsShop_RemoteCoinsProductPricesPaidPurchaseRestoreAndCancel()
	{
		PopupManager popups = Scene();
		PopupShop shop = Popup<PopupShop>(popups);
		PopupTransactionResult result = Popup<PopupTransactionResult>(popups);
		Get<UILabel>(shop, "_smallPackLabel").text = "{0}";
		// Only the small pack's amount in the default remote JSON is changed, from 300 to 500. The
		// label asserted below then reads 500, which shows that the remote value wins over the
		// catalogue's 300.
		HeyzapAds.DeliverRemoteData(Resources.Load<TextAsset>("defaultRemoteJSON").text.Replace("\"coins_pack_small\": 300", "\"coins_pack_small\": 500"));
		SimpleSingleton<LockedPacksManager>.Instance.Init();
		HeyzapAds.DeliverNetworkCallback(HeyzapAds.Network.HEYZAP, HeyzapAds.NetworkCallback.INITIALIZED);
		UnityIAPsWrapper store = UnityIAPsWrapper.Instance;
		// The unknown id must be ignored, and the big pack, which is absent from the list, keeps
		// the "--" placeholder.
		store.ReceiveProductsList(new Dictionary<string, string> { { "coins_pack_small", "$0.99" }, { "unknown", "$1" } });
		int coins = Wallet.Coins;

		APIManager.Instance.Store.ShowCoinsShop(LogScreens.Game, LogButtons.GetMoreCoins);
		Assert.Equal("$0.99", Get<UILabel>(shop, "_smallPackPriceLabel").text);
		Assert.Equal("--", Get<UILabel>(shop, "_bigPackPriceLabel").text);
		Assert.Equal("500", Get<UILabel>(shop, "_smallPackLabel").text);
		Assert.Contains("shop_popup popup=Shop location=Game button=GetMoreCoins", UnityAnalyticsService.Events);

		// Paid only by the test's own call: the pack's coins are added and success is shown.
		store.AnswerPaid = true;
		shop.OnBuyButtonPack01Click();
		EngineLoop.Run(1f);
		// The small pack pays the remote amount, so the wallet goes from coins to coins + 500.
		Assert.Equal(coins + 500, Wallet.Coins);
		Assert.True(Shown(result) && Get<UILabel>(result, "_successLabel").gameObject.activeSelf);
		result.OnConfirmButtonClick();
		EngineLoop.Run(1f);
		// The shop is opened again and remove-ads is bought while the store still answers paid, so
		// ads are off for the checks that follow.
		APIManager.Instance.Store.ShowCoinsShop(LogScreens.Game, LogButtons.CoinsShop);
		shop.OnRemoveAdsButtonClick();
		EngineLoop.Run(1f);
		result.OnConfirmButtonClick();
		EngineLoop.Run(1f);

		// Ads off: the shop hides remove-ads and restore; a restore shows its result.
		APIManager.Instance.Store.ShowCoinsShop(LogScreens.Game, LogButtons.CoinsShop);
		Assert.False(PlayerDataManager.Instance.AdsEnabled || Get<GameObject>(shop, "_removeAdsButton").activeSelf || Get<GameObject>(shop, "_restorePurchasesButton").activeSelf);
		shop.OnRestorePurchasesButtonClick();
		EngineLoop.Run(1f);
		// A restore replaces the shop with the result popup, in the same way a purchase does.
		Assert.True(Shown(result) && !Shown(shop));
		result.OnConfirmButtonClick();
		EngineLoop.Run(1f);

		APIManager.Instance.Store.ShowCoinsShop(LogScreens.Game, LogButtons.CoinsShop);
		shop.OnCancelButtonClick();
		EngineLoop.Run(1f);
		// Cancel closes the shop without opening the result popup and is logged as a shop button
		// event.
		Assert.False(Shown(shop) || Shown(result));
		Assert.Contains("shop_popup_button button=Cancel", UnityAnalyticsService.Events);
	}

	[Fact]
	public void FreeCoins_OfferwallWhenAvailableElseARewardedVideo()
	{
		PopupManager popups = Scene();
		PopupShop shop = Popup<PopupShop>(popups);
		PopupMessage message = Popup<PopupMessage>(popups);
		Create<SupersonicTempWrapper>();
		EngineLoop.Step();
		// The scene loaded again brings a second wrapper, which must not pay the credits again.
		Create<SupersonicTempWrapper>();
		EngineLoop.Step();
		int coins = Wallet.Coins;

		// The offerwall's chance fails and no video is ready: one is fetched, nothing is paid.
		Supersonic.Agent.OfferwallAvailable = true;
		GlobalSettings.Instance.SetSupersonicChance(0f);
		APIManager.Instance.Store.ShowCoinsShop(LogScreens.Menu, LogButtons.CoinsShop);
		shop.OnBuyButtonPack00Click();
		Assert.Equal("HZIncentivizedAd.Fetch", HeyzapAds.Calls.Last());
		Assert.DoesNotContain("showOfferwall", Supersonic.Agent.Calls);
		Assert.Equal(coins, Wallet.Coins);

		// Reporting "available" for the "coins_shop" tag makes a video ready, so the next
		// free-pack tap calls Show instead of Fetch.
		Heyzap.HZIncentivizedAd.DeliverDisplayState("available", "coins_shop");
		EngineLoop.Run(1f);
		APIManager.Instance.Store.ShowCoinsShop(LogScreens.Menu, LogButtons.CoinsShop);
		shop.OnBuyButtonPack00Click();
		Assert.Equal("HZIncentivizedAd.Show", HeyzapAds.Calls.Last());
		Heyzap.HZIncentivizedAd.DeliverDisplayState("incentivized_result_complete", "coins_shop");
		EngineLoop.Run(1f);
		// A completed video pays the free pack's 20 coins and reports them in the message popup.
		Assert.Equal(coins + 20, Wallet.Coins);
		Assert.Equal("20 coins added!", Get<UILabel>(message, "_label").text);
		message.OnConfirmButtonClick();
		EngineLoop.Run(1f);

		// A chance of 1 always picks the offerwall while it is available.
		GlobalSettings.Instance.SetSupersonicChance(1f);
		APIManager.Instance.Store.ShowCoinsShop(LogScreens.Menu, LogButtons.CoinsShop);
		shop.OnBuyButtonPack00Click();
		Assert.Equal("showOfferwall", Supersonic.Agent.Calls.Last());
		SupersonicEvents.DeliverOfferwallAdCredited(new Dictionary<string, object> { { "credits", "15" } });
		EngineLoop.Run(1f);
		// 15 credited on top of the earlier 20 gives coins + 35, and not + 50, even though two
		// wrappers were created above.
		Assert.Equal(coins + 35, Wallet.Coins);
		Assert.Equal("15 coins added!", Get<UILabel>(message, "_label").text);
		// Credits that are not a number are ignored, and the wallet stays at coins + 35.
		SupersonicEvents.DeliverOfferwallAdCredited(new Dictionary<string, object> { { "credits", "some" } });
		Assert.Equal(coins + 35, Wallet.Coins);
	}

	[Fact]
	public void NotEnoughCoins_YesOpensTheCoinsShop()
	{
		PopupManager popups = Scene();
		PopupNotEnoughCoins popup = Popup<PopupNotEnoughCoins>(popups);

		APIManager.Instance.Store.ShowNotEnoughCoinsPopup();
		Assert.True(Shown(popup));
		popup.OnYesButtonClick();
		EngineLoop.Run(1f);

		// Yes closes this popup and opens the shop, which logs Game as its location and
		// NotEnoughCoins as its button.
		Assert.False(Shown(popup));
		Assert.True(Shown(Popup<PopupShop>(popups)));
		Assert.Contains("shop_popup popup=Shop location=Game button=NotEnoughCoins", UnityAnalyticsService.Events);
	}

	static void CompleteLevel()
	{
		// Each call counts as one more completed level, which the between-levels ad test uses to
		// reach its offset and interval.
		PlayerDataManager.Instance.CompleteLevel(1, 0, 20f, new List<int>(), 5, 1, false);
	}

	[Fact]
	public void AdsBetweenLevels_AfterTheOffsetThenEachIntervalAndClosingEndsTheAd()
	{
		GlobalSettings.Instance.Init();
		AdsMediationAPI ads = APIManager.Instance.AdsMediation;
		int closed = 0;
		ads.InterstitialClosed += () => closed++;

		CompleteLevel();
		// The first completion is still inside the offset and the second reaches it.
		Assert.False(ads.ShouldDisplayBetweenLevelAd());
		CompleteLevel();
		Assert.True(ads.ShouldDisplayBetweenLevelAd());

		ads.ShowBetweenLevelAd();
		Assert.Equal("HZInterstitialAd.Show", HeyzapAds.Calls.Last());
		// Right after an ad is shown the check is false again, until another level is completed.
		Assert.False(ads.ShouldDisplayBetweenLevelAd());
		// A "hide" display state raises InterstitialClosed once, which is how the caller learns
		// that the ad has ended.
		HZInterstitialAd.DeliverDisplayState("hide", null);
		Assert.Equal(1, closed);

		// After the first ad, one level each; an ad that fails to show also ends.
		CompleteLevel();
		Assert.True(ads.ShouldDisplayBetweenLevelAd());
		ads.ShowBetweenLevelAd();
		HZInterstitialAd.DeliverDisplayState("failed", null);
		Assert.Equal(2, closed);
	}

	[Fact]
	public void Scores_ReachTheScoreService()
	{
		GlobalSettings.Instance.Init();
		GoogleGameServicesWrapper service = GoogleGameServicesWrapper.Instance;

		// Level 1 of pack 1, solved within the 30 s of achievement 2.
		CompleteLevel();
		// The keys are leaderboard ids. In the shipped catalogue, leaderboard 1 belongs to pack 1
		// and leaderboard 4 has LevelpackID 0. The keys are sorted because the dictionary's order
		// is not fixed.
		Assert.Equal(new[] { 1, 4 }, service.Scores.Keys.OrderBy(k => k));
		Assert.Equal(new[] { 2 }, service.Achievements);
	}

	[Fact]
	public void CloudSync_AsksWhileOffThenUploadsAndMergesWhileOn()
	{
		PopupManager popups = Scene();
		PopupUseICloudDataConfirm ask = Popup<PopupUseICloudDataConfirm>(popups);
		GoogleGameServicesWrapper cloud = GoogleGameServicesWrapper.Instance;
		PlayerDataManager player = PlayerDataManager.Instance;
		int updates = 0, coins = Wallet.Coins;
		player.DataUpdated += () => updates++;
		// The save must come first so that DataBytes holds the current data to copy.
		player.Save();
		// Another device with this save and 5 more coins uploaded it.
		PlayerData other = Serialization.UnitySerializer.Deserialize<PlayerData>(player.DataBytes);
		other.wallet.AddCoins(5, false);
		cloud.SaveToCloud(other);

		// Sync is still off, so finishing a sync asks the player before any cloud data is used.
		cloud.FinishSync();
		Assert.True(Shown(ask));
		ask.OnYesButtonClick();
		Assert.True(player.UseDataSync);
		// Accepting turns sync on and merges the cloud copy, which has 5 more coins, and raises
		// DataUpdated once.
		Assert.Equal(coins + 5, Wallet.Coins);
		Assert.Equal(1, updates);

		Wallet.AddCoins(7, true);
		// With sync on, adding 7 coins reaches the cloud copy, which then holds coins + 5 + 7 =
		// coins + 12.
		PlayerData uploaded = cloud.LoadFromCloud();
		Assert.Equal(coins + 12, uploaded.wallet.Coins);
		cloud.FinishSync();
		Assert.Equal(2, updates);
		// The second merge raises DataUpdated again but keeps coins + 12, so the same coins are
		// not added twice.
		Assert.Equal(coins + 12, Wallet.Coins);
	}

	[Fact]
	public void CloudSync_NoTurnsSyncOffAndIsAskedOnlyOnce()
	{
		PopupManager popups = Scene();
		PopupUseICloudDataConfirm ask = Popup<PopupUseICloudDataConfirm>(popups);
		GoogleGameServicesWrapper cloud = GoogleGameServicesWrapper.Instance;
		PlayerDataManager player = PlayerDataManager.Instance;

		cloud.FinishSync();
		Assert.True(Shown(ask));
		ask.OnNoButtonClick();
		EngineLoop.Run(1f);
		Assert.False(player.UseDataSync);
		// Once the player has said no, a later sync finishes without asking again.
		cloud.FinishSync();
		Assert.False(Shown(ask));
	}

	[Fact]
	public void ShareGame_MailGoesToTheComposerOnly()
	{
		PopupManager popups = Scene();
		PopupShareApp share = Popup<PopupShareApp>(popups);

		popups.ShowShareAppPopup();
		share.OnFacebookButtonClick();
		share.OnTwitterButtonClick();
		// The Facebook and Twitter taps compose no mail; only the email button adds one.
		Assert.Empty(EtceteraAndroid.Mails);
		share.OnEmailButtonClick();

		EtceteraAndroid.Mail mail = Assert.Single(EtceteraAndroid.Mails);
		Assert.Equal("A puzzle game for you", mail.subject);
		Assert.StartsWith("I am playing this 3D puzzle game. Try it too!<br><br><a href=\"" + GlobalSettings.Instance.GameSiteURL, mail.text);
		Assert.True(mail.isHTML);
	}

	[Fact]
	public void ShareScreenshot_CapturesSavesShowsAndMailsIt()
	{
		PopupManager popups = Scene();
		PopupShareScreenshot share = popups.ShowShareScreenshotPopup();
		share.messageLabel.text = "Solved";
		UIPanel ui = Create<UIPanel>();

		share.TakeScreenshot(ui);
		// The UI panel is hidden while the capture is taken and is shown again once it ends, 0.2 s
		// later.
		Assert.Equal(0f, ui.alpha);
		EngineLoop.Run(0.2f);

		string path = Path.Combine(Application.persistentDataPath, "share_screenshot.png");
		Assert.True(File.Exists(path));
		Assert.True(Shown(share));
		Assert.Equal(1f, ui.alpha);
		Texture2D shot = (Texture2D)share.screenshotTexture.mainTexture;
		Assert.Equal(512, shot.width);
		Assert.Equal(512, shot.height);

		// Called by name through Click, which also reaches handlers that are not public.
		Click(share, "OnEmailButtonClick");
		EtceteraAndroid.Mail mail = Assert.Single(EtceteraAndroid.Mails);
		Assert.Equal("Look at my puzzle", mail.subject);
		Assert.Equal("Solved", mail.text);
		// The mail's text is the popup's message label, and the saved 512 × 512 PNG is attached
		// from the persistent data path.
		Assert.Equal(path, mail.attachmentFilePath);
		Assert.Contains("level_share media=Email", UnityAnalyticsService.Events);

		// Closing it lets the next popup show; a second capture frees the first one's texture.
		EngineLoop.Run(0.5f);
		Assert.True(Shown(popups.ShowMessagePopup(null, "Hi")));
		share.TakeScreenshot(null);
		EngineLoop.Run(0.2f);
		// The first capture's texture is compared with == so that a destroyed engine object counts
		// as null.
		Assert.True(shot == null);
	}

	[Fact]
	public void UseAPI_OnlyFirstTakesTheFirstItHasSelectEveryOneNoneNothing()
	{
		StoreAPI storeKit = new StoreAPI(), iaps = new StoreAPI();
		// OnlyFirst keeps the first listed API that the build has. Here that gives the "--" price
		// even though UnityIAPs knows one, while the instance that lists UnityIAPs first gets
		// "$2".
		storeKit.UseAPI(MultipleAPIUseMode.OnlyFirst, APIs.Generic, APIs.AppleStoreKit, APIs.UnityIAPs);
		iaps.UseAPI(MultipleAPIUseMode.OnlyFirst, APIs.UnityIAPs, APIs.AppleStoreKit);
		UnityIAPsWrapper.Instance.ReceiveProductsList(new Dictionary<string, string> { { "remove_ads", "$2" } });
		Assert.Equal("--", storeKit.GetPriceForItem(StoreItemType.RemoveAds));
		Assert.Equal("$2", iaps.GetPriceForItem(StoreItemType.RemoveAds));

		AnalyticsAPI none = new AnalyticsAPI();
		none.UseAPI(MultipleAPIUseMode.OnlyFirst, default(APIs));
		none.LogScreen(LogScreens.Game);
		AnalyticsAPI both = new AnalyticsAPI();
		both.UseAPI(MultipleAPIUseMode.Select, APIs.HeyZap, APIs.UnityAnalytics);
		both.LogScreen(LogScreens.Game);
		// Only one event is recorded in total: the instance with no API logged nothing, and the
		// Select instance logged once to Unity Analytics. HeyZap logging is not kept in that list.
		Assert.Equal(new[] { "screen name=Game" }, UnityAnalyticsService.Events);
	}

	static void CountRateMeEvents(int count)
	{
		for (int i = 0; i < count; i++)
			RateMeController.Instance.RegisterEvent();
	}

	/// <summary>Moves the last rate-me prompt back, as if that much time had passed.</summary>
	static void RateMePromptedAgo(TimeSpan span)
	{
		// Reaches the player data object behind the manager and sets its private prompt date to
		// the current UTC time minus the span.
		Set(Get<object>(PlayerDataManager.Instance, "_data"), "_rateMeDisplayDate", DateTime.UtcNow - span);
	}

	[Fact]
	public void RateMe_ShownAfterFourEventsPaysOnceAndRateOpensThePlayStore()
	{
		PopupManager popups = Scene();
		PopupRateMe rate = Popup<PopupRateMe>(popups);
		int coins = Wallet.Coins;

		CountRateMeEvents(3);
		// Three events are not enough to prompt; the fourth is.
		Assert.False(RateMeController.Instance.ShouldDisplayPopup());
		CountRateMeEvents(1);
		Assert.True(RateMeController.Instance.ShouldDisplayPopup());

		RateMeController.Instance.DisplayPopup(LogScreens.Game);
		Assert.Equal("Rate the game and get 100 coins!", Get<UILabel>(Popup<PopupMessage>(popups), "_label").text);
		// Displaying the prompt pays the 100-coin reward right away and resets the event counter
		// to 0.
		Assert.Equal(coins + 100, Wallet.Coins);
		Assert.Equal(0, PlayerDataManager.Instance.GetRateMeEventsCounter());

		Popup<PopupMessage>(popups).OnConfirmButtonClick();
		EngineLoop.Run(1f);
		Assert.True(Shown(rate));
		rate.OnContinueButtonClick();
		Assert.Equal(GlobalSettings.Instance.StoreURL, Application.OpenedURLs.Last());

		CountRateMeEvents(4);
		RateMePromptedAgo(TimeSpan.FromDays(2));
		// After the player has rated, neither four new events nor two days bring the prompt back.
		Assert.False(RateMeController.Instance.ShouldDisplayPopup());
	}

	[Fact]
	public void RateMe_LaterWaitsBothDelaysAndNeverStopsAsking()
	{
		PopupManager popups = Scene();
		PopupRateMe rate = Popup<PopupRateMe>(popups);
		int coins = Wallet.Coins;
		CountRateMeEvents(4);
		RateMeController.Instance.DisplayPopup(LogScreens.Game);

		rate.OnRemindButtonClick();
		CountRateMeEvents(4);
		// After "later", four events alone do not prompt. The time delay must also pass, and 25
		// hours is enough.
		Assert.False(RateMeController.Instance.ShouldDisplayPopup());
		RateMePromptedAgo(TimeSpan.FromHours(25));
		Assert.True(RateMeController.Instance.ShouldDisplayPopup());

		// Shown again, the reward is not paid twice.
		RateMeController.Instance.DisplayPopup(LogScreens.Game);
		// The reward from the first display is not paid again, so the wallet is still at coins +
		// 100.
		Assert.Equal(coins + 100, Wallet.Coins);
		rate.OnCancelButtonClick();
		CountRateMeEvents(4);
		RateMePromptedAgo(TimeSpan.FromDays(2));
		// Cancel means never ask again: four events and two days later there is still no prompt,
		// and the choice is logged as NeverAsk.
		Assert.False(RateMeController.Instance.ShouldDisplayPopup());
		Assert.Contains("rate_me_popup_button button=NeverAsk", UnityAnalyticsService.Events);
	}
}
