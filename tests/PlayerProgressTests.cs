/*
 * Exercises PlayerDataManager and its helpers against the shipped game database: scoring, stars
 * and totals from CompleteLevel, pack unlocking, saving and loading, the wallet, achievements and
 * cloud merging. It also covers how LockedPacksManager applies defaults and then the ad network's
 * remote data. Restart clears the static singleton fields, so the next access builds new managers
 * that read the save folder, like a fresh start. DeliverRemoteData and Pack assemble the remote
 * JSON and then raise Heyzap's initialised callback, which is when the remote data is parsed. Pack
 * unlock popups run through a PopupManager built in the test, whose labels are localised from the
 * Popups page.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Heyzap;
using Tortavel.Kubiko;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Audio;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.Data.PlayerData.Models;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.UserInterface.Popups;
using Tortavel.ToolKit;
using UnityEngine;
using Xunit;

/// <summary>
/// Player progress on the shipped game database: packs 1-3 hold levels 1-3, 4-6, 7-9; pack 2 needs
/// 6 stars; mode 1 scores 1000 less 5 a second, 100 a hint, 10 a rotation; 3/2/1 stars to 60/120/240 s.
/// </summary>
public class PlayerProgressTests : TestHost
{
	static readonly List<int> NoHints = new List<int>();

	static PlayerDataManager Player { get { return PlayerDataManager.Instance; } }

	static LockedPacksManager Packs { get { return LockedPacksManager.Instance; } }

	/// <summary>The next start of the game: the same save folder, new game singletons.</summary>
	static void Restart()
	{
		// PlayerDataManager keeps its instance in "instance", while AudioManager and
		// LocalisationManager inherit "_instance" from SimpleSingleton; nulling all three makes
		// the next access load again from disk.
		foreach (Type type in new[] { typeof(PlayerDataManager), typeof(SimpleSingleton<AudioManager>), typeof(SimpleSingleton<LocalisationManager>) })
			type.GetField(type == typeof(PlayerDataManager) ? "instance" : "_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>The ad network's remote data, every key ParseJSON reads.</summary>
	static void DeliverRemoteData(string lockedPacks, string hintPrice = "15", string coinsReward = "20")
	{
		// hintPrice and coinsReward are pasted into the JSON unquoted, so a caller can pass a
		// quoted string to send a value of the wrong type.
		HeyzapAds.DeliverRemoteData("{\"graphics_high\": true, \"coins_reward\": " + coinsReward + ", \"coins_reward_for_raiting\": 100, " +
			"\"coins_pack_small\": 300, \"coins_pack_medium\": 1000, \"coins_pack_big\": 10000, \"supersonic_offerfall\": 0.25, " +
			"\"hint_price\": " + hintPrice + ", \"locked_packs\": [" + lockedPacks + "]}");
		// The remote data is applied when the HEYZAP network reports INITIALIZED, so the data is
		// delivered first and the callback last.
		HeyzapAds.DeliverNetworkCallback(HeyzapAds.Network.HEYZAP, HeyzapAds.NetworkCallback.INITIALIZED);
	}

	static string Pack(int id, DateTime date, bool locked = true)
	{
		// One locked_packs entry; a date in the future keeps a locked pack locked until that day.
		return "{\"id\": " + id + ", \"year\": " + date.Year + ", \"month\": " + date.Month + ", \"day\": " + date.Day +
			", \"price\": 100, \"locked\": " + (locked ? "true" : "false") + "}";
	}

	static UILabel Label(Popup popup, string field, string key)
	{
		// The popup's label is reached by its field name, then given a LocaliseLabel on the Popups
		// page.
		UILabel label = Get<UILabel>(popup, field);
		LocaliseLabel localise = label.gameObject.AddComponent<LocaliseLabel>();
		localise.wordKey = key;
		localise.page = LocalisationPages.Popups;
		localise.resizeGameObjects = new GameObject[0];
		return label;
	}

	[Fact]
	public void CompleteLevel_KeepsScoredCompletion_CountsEvents_ChecksAchievements_SubmitsScores()
	{
		// With the class summary's rules, 20 s, one hint and two rotations give 1000 - 100 - 100 -
		// 20 = 780, and 20 s is under 60 s, so 3 stars.
		Player.CompleteLevel(1, 1, 20f, new List<int> { 1 }, 2, 1, false);

		Assert.Equal(780, Player.GetScoreForLevelInGameMode(1, 1));
		Assert.Equal(3, Player.GetNumberOfStarsForLevelInGameMode(1, 1));
		Assert.Equal(1, Player.GetInterstitialsEvents());
		Assert.Equal(1, Player.GetRateMeEventsCounter());
		Assert.True(Player.IsAchievementWithIDUnlocked(2));
		Assert.False(Player.IsAchievementWithIDUnlocked(1));
		// The same score goes to two leaderboards, ids 1 and 4.
		Assert.Equal(780, GoogleGameServicesWrapper.Instance.Scores[1]);
		Assert.Equal(780, GoogleGameServicesWrapper.Instance.Scores[4]);
	}

	[Fact]
	public void ProgressTotals_OfLevelPackAndAllPacks_AndGameCompletedCountsListedPacksOnceUnlocked()
	{
		Packs.Init();
		Player.CompleteLevel(1, 1, 40f, NoHints, 0, 1, false);
		Player.CompleteLevel(2, 1, 100f, NoHints, 0, 1, false);
		Assert.False(Player.IsAchievementWithIDUnlocked(1));
		// 40 s, 100 s and 200 s earn 3, 2 and 1 stars, 6 in all, which meets pack 2's requirement
		// and unlocks achievement 1 here.
		Player.CompleteLevel(3, 1, 200f, NoHints, 0, 1, false);

		Assert.Equal(6, Player.GetNumberOfStarsForLevelPackInGameMode(1, 1));
		// The third level counts 100, although 5 a second over 200 s would take off the whole
		// 1000.
		Assert.Equal(800 + 500 + 100, Player.GetScoreForLevelPackInGameMode(1, 1));
		Assert.Equal(340f, Player.GetPlaytimeForLevelPackInGameMode(1, 1));
		Assert.Equal(6, Player.GetTotalStars());
		Assert.Equal(1400, Player.GetTotalScore(0));
		Assert.Equal(340f, Player.GetTotalPlaytime(0));
		Assert.Equal(3, Player.GetNumberOfLevelsCompletedForCurrentGameMode());
		Assert.True(Player.IsLevelPackWithIDCompletedInAnyGameMode(1));
		Assert.False(Player.IsLevelPackWithIDCompletedInAnyGameMode(2));
		Assert.True(Player.IsAchievementWithIDUnlocked(1));
		Assert.False(Player.IsAchievementWithIDUnlocked(2));
		Assert.False(Player.IsGameCompleted());

		foreach (int level in new[] { 4, 5, 6 })
			Player.CompleteLevel(level, 1, 40f, NoHints, 0, 1, false);
		Assert.True(Player.IsGameCompleted());
		Assert.True(Player.IsAchievementWithIDUnlocked(3));

		Player.UnlockLevelPack(3, true);
		// Unlocking pack 3, which Init lists as locked, adds it to the packs to finish, so the
		// game is no longer completed.
		Assert.False(Player.IsGameCompleted());
	}

	[Fact]
	public void UnlockLevelPacks_ByStars_FirstLockedOne_AndTheTwoIdsAlwaysUnlocked()
	{
		Assert.True(Player.IsLevelPackUnlocked(1));
		Assert.False(Player.IsLevelPackUnlocked(2));
		// The MORE_GAMES_ID and MORE_LEVELS_ID entries count as unlocked without any progress.
		Assert.True(Player.IsLevelPackUnlocked(GlobalSettings.MORE_GAMES_ID));
		Assert.True(Player.IsLevelPackUnlocked(GlobalSettings.MORE_LEVELS_ID));

		Player.UnlockFirstLockedLevelPack();
		Assert.True(Player.IsLevelPackUnlocked(2));

		Player.Reset();
		Assert.False(Player.IsLevelPackUnlocked(2));
		Player.CompleteLevel(1, 1, 10f, NoHints, 0, 1, false);
		// Level 1 in 10 s gives 3 stars, short of the 6 that pack 2 needs; level 2 brings the
		// total to 6.
		Assert.False(Player.IsLevelPackUnlocked(2));
		Player.CompleteLevel(2, 1, 10f, NoHints, 0, 1, false);
		Assert.True(Player.IsLevelPackUnlocked(2));
	}

	[Fact]
	public void SaveAndLoad_NextStartHasProgressWalletLanguageSoundAndMusic_ResetClearsProgressOnly()
	{
		Player.CompleteLevel(1, 1, 20f, NoHints, 0, 1, false);
		Player.UnlockAchievementWithID(1);
		Player.Wallet.AddCoins(30, false);
		Player.ChangeLanguage(LanguageCode.DE, false);
		AudioManager.Instance.ToggleSound();
		AudioManager.Instance.ToggleMusic();
		Assert.True(Player.Save());

		Restart();
		// 20 s with no hints or rotations scores 1000 - 100 = 900, read back from disk after the
		// restart.
		Assert.Equal(900, Player.GetScoreForLevelInGameMode(1, 1));
		Assert.True(Player.IsAchievementWithIDUnlocked(1));
		// The starting 50 coins plus the 30 added.
		Assert.Equal(80, Player.Wallet.Coins);
		Assert.False(Player.GetSoundState() || Player.GetMusicState());
		Assert.False(AudioManager.Instance.IsSoundEnabled() || AudioManager.Instance.IsMusicEnabled());
		// The German choice was saved, so the fresh LocalisationManager reads the Popups page in
		// German.
		Assert.Equal("Preis: {0}", LocalisationManager.Instance.Get("POPUP_HINT_USE_PRICE", LocalisationPages.Popups));

		bool updated = false;
		Player.DataUpdated += () => updated = true;
		Player.Reset();
		Restart();
		// Reset raises DataUpdated; the restart afterwards shows what Reset wrote to disk.
		Assert.True(updated);
		Assert.Equal(0, Player.GetNumberOfLevelsCompletedInGameModeWithID(0));
		Assert.False(Player.IsAchievementWithIDUnlocked(1));
		// Reset clears levels and achievements but keeps the wallet and the sound setting.
		Assert.Equal(80, Player.Wallet.Coins);
		Assert.False(Player.GetSoundState());
	}

	[Fact]
	public void Load_MissingOrUnreadableFile_StartsFreshInDeviceLanguage_StampsVersion_SaveFailureReturnsFalse()
	{
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try
		{
			CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
			PlayerData old = new PlayerData();
			// A save stamped with an older version and build, holding 5 coins.
			old.MigrateVersion(100, "1.0");
			old.wallet.AddCoins(5, false);
			Assert.True(new PlayerDataReader().Save(old));
			Restart();
			// Loading that older save adds 50 coins to its 5.
			Assert.Equal(55, Player.Wallet.Coins);
			Player.Save();
			PlayerData saved = new PlayerDataReader().Load();
			// Saving again stamps the running game's version and build number.
			Assert.Equal(GlobalSettings.Instance.GameVersion, saved.GameVersion);
			Assert.Equal(GlobalSettings.Instance.BuildNumber, saved.BuildNumber);

			File.WriteAllText(Path.Combine(Application.persistentDataPath, GlobalSettings.Instance.SaveGameFilename), "not saved data");
			// A file that cannot be parsed loads as null rather than throwing.
			Assert.Null(new PlayerDataReader().Load());
			Restart();
			// Starting from the unreadable file gives a fresh player: 50 coins and the device
			// language, French here.
			Assert.Equal(50, Player.Wallet.Coins);
			Assert.Equal(LanguageCode.FR, LanguageOfSave());

			CultureInfo.CurrentUICulture = new CultureInfo("sv-SE");
			// A save folder that does not exist yet makes Save return false instead of throwing.
			Application.persistentDataPath = Path.Combine(Application.persistentDataPath, "new");
			Restart();
			Assert.False(Player.Save());
			Directory.CreateDirectory(Application.persistentDataPath);
			// A fresh start under sv-SE gives EN here.
			Assert.Equal(LanguageCode.EN, LanguageOfSave());
		}
		finally
		{
			// CurrentUICulture is process-wide, so it is restored even when an assert fails.
			CultureInfo.CurrentUICulture = culture;
		}
	}

	static LanguageCode LanguageOfSave()
	{
		Assert.True(Player.Save());
		// Saves the current player and reads the language back from the file just written.
		return new PlayerDataReader().Load().GetCurrentLanguage();
	}

	[Fact]
	public void Wallet_StartBalance_AddAndSpendCoins_ShortSpendRefused_MergeByUUID()
	{
		Wallet wallet = Player.Wallet;
		Assert.Equal(50, wallet.Coins);
		wallet.AddCoins(30, true);
		// 81 is one more than the 80 held; the refused spend adds no transaction.
		Assert.False(wallet.UseCoins(81));
		Assert.Single(wallet.Transactions);
		Assert.True(wallet.UseCoins(80));
		Assert.Equal(0, wallet.Coins);

		// Another device's progress arrives through the cloud, twice.
		PlayerData remote = new PlayerData();
		// A separate PlayerData completes level 2 and holds 10 coins, standing for another
		// device's save in the cloud.
		remote.CompleteLevel(2, 1, 20f, NoHints, 0, 1, false);
		remote.wallet.AddCoins(10, false);
		GoogleGameServicesWrapper.Instance.SaveToCloud(remote);
		Player.SetUseDataSync(true);
		Player.CompleteLevel(1, 1, 20f, NoHints, 0, 1, false);
		GoogleGameServicesWrapper.Instance.FinishSync();
		// Syncing twice must not double the remote coins or transactions.
		GoogleGameServicesWrapper.Instance.FinishSync();

		// Local 0 plus remote 10 coins, and local two transactions plus the remote one make three,
		// merged by transaction UUID.
		Assert.Equal(10, Player.Wallet.Coins);
		Assert.Equal(3, Player.Wallet.Transactions.Count);
		// The merged progress holds both levels: 1 from this device and 2 from the remote save.
		Assert.Equal(2, Player.GetNumberOfLevelsCompletedInGameModeWithID(0));
	}

	[Fact]
	public void Achievements_UnlockedOnce_TellAnalyticsAndScoreServiceOnce_UploadAll()
	{
		Assert.True(Player.UnlockAchievementWithID(1));
		// A second unlock of the same id returns false and raises no second event or upload.
		Assert.False(Player.UnlockAchievementWithID(1));

		Assert.Single(UnityAnalyticsService.Events, "achievement_unlock id=1");
		Assert.Equal(new List<int> { 1 }, GoogleGameServicesWrapper.Instance.Achievements);

		GoogleGameServicesWrapper.Instance.Achievements.Clear();
		Player.UploadAchievements();
		// UploadAchievements sends every unlocked achievement again, not only new ones.
		Assert.Equal(new List<int> { 1 }, GoogleGameServicesWrapper.Instance.Achievements);
	}

	[Fact]
	public void LockedPacks_InitAppliesDefaults_ThenTheAdNetworksRemoteData()
	{
		GlobalSettings settings = GlobalSettings.Instance;
		settings.SetHintPrice(99);
		// Init restores the default hint price of 10, replacing the 99 set just before.
		Packs.Init();
		Assert.Equal(10, settings.HintPrice);
		// The defaults that Init applies before any remote data arrives, compared in one array.
		Assert.Equal(new object[] { 20, 100, 300, 1000, 10000, 0.5f, false }, new object[] { settings.CoinsRewardForVideoAd,
			settings.CoinsRewardForRating, settings.SmallCoinsPack, settings.MediumCoinsPack, settings.BigCoinsPack,
			settings.SupersonicChance, settings.GraphicsQualityHigh });
		Assert.True(Packs.IsLevelPackLocked(3));

		// Data holding some keys applies those and keeps the rest; without a pack list the dated pack stays locked.
		HeyzapAds.DeliverRemoteData("{\"coins_pack_small\": 500, \"coins_reward\": 40}");
		HeyzapAds.DeliverNetworkCallback(HeyzapAds.Network.HEYZAP, HeyzapAds.NetworkCallback.INITIALIZED);
		// Keys present in the data are applied and the others keep their defaults.
		Assert.Equal((500, 40, 1000, 10), (settings.SmallCoinsPack, settings.CoinsRewardForVideoAd, settings.MediumCoinsPack, settings.HintPrice));
		Assert.False(Player.IsLevelPackUnlocked(3));

		HeyzapAds.DeliverRemoteData("{}");
		// The empty data followed by a callback from another network changes nothing, as the next
		// asserts show.
		HeyzapAds.DeliverNetworkCallback("other", HeyzapAds.NetworkCallback.INITIALIZED);
		DeliverRemoteData(Pack(2, DateTime.Now.AddDays(3)), "15", "\"many\"");
		Assert.Equal(15, settings.HintPrice);
		// "many" is not a number, so the coins reward keeps its earlier 40.
		Assert.Equal(40, settings.CoinsRewardForVideoAd);
		Assert.Equal(0.25f, settings.SupersonicChance);
		Assert.True(settings.GraphicsQualityHigh);
		Assert.False(Packs.IncludesLevelPack(3));
		// A pack dated three days ahead reads "Unlocks in 3 days"; an unlisted pack has an empty
		// lock string.
		Assert.Equal("Unlocks in 3 days", Packs.GetLockString(2));
		Assert.Equal(string.Empty, Packs.GetLockString(3));

		// Fields of the wrong type or missing fall back: date 2000-01-01, so no longer locked.
		DeliverRemoteData("{\"id\": 2, \"year\": \"soon\", \"price\": \"x\", \"locked\": true}");
		Assert.True(Packs.IncludesLevelPack(2));
		Assert.False(Packs.IsLevelPackLocked(2));
	}

	[Fact]
	public void LockedPacks_UnlockPopupPaysUnlocksAndCallsBack_OrShowsNotEnoughCoins()
	{
		// Builds the popup manager the pack unlock flow shows its popups through.
		PopupManager popups = (PopupManager)Build(new GameObject("Popups"), typeof(PopupManager));
		popups.Init();
		Packs.Init();
		Assert.False(Player.IsLevelPackUnlocked(3));

		PopupHintUseConfirm hint = Get<PopupHintUseConfirm>(popups, "_popupHintUseConfirm");
		UILabel price = Label(hint, "_priceLabel", "POPUP_HINT_USE_PRICE");
		UILabel balance = Label(hint, "_balanceLabel", "POPUP_HINT_USE_BALANCE");
		int unlocked = 0;

		Packs.AskPlayerToUnlockPopup(3, id => unlocked = id);
		Assert.True(hint.gameObject.activeSelf);
		// The pack price 100 and the starting 50 coins, formatted into the localised labels.
		Assert.Equal("Price: 100", price.text);
		Assert.Equal("Your coins: 50", balance.text);
		hint.OnYesButtonClick();
		// Hiding the hint popup takes time, so the not enough coins popup appears only after a
		// second of engine time.
		EngineLoop.Run(1f);
		PopupNotEnoughCoins notEnough = Get<PopupNotEnoughCoins>(popups, "_popupNotEnoughCoins");
		Assert.True(notEnough.gameObject.activeSelf);
		// With too few coins the callback is not called and the pack stays locked.
		Assert.Equal(0, unlocked);
		Assert.False(Player.IsLevelPackUnlocked(3));
		notEnough.OnNoButtonClick();
		EngineLoop.Run(1f);

		Player.Wallet.AddCoins(50, false);
		Packs.AskPlayerToUnlockPopup(3, id => unlocked = id);
		hint.OnYesButtonClick();
		// With 100 coins the callback receives the pack id at once and the price is taken.
		Assert.Equal(3, unlocked);
		Assert.Equal(0, Player.Wallet.Coins);
		Restart();
		// The unlock is stored in the save and survives a restart.
		Assert.True(Player.IsLevelPackUnlocked(3));
	}

	[Fact]
	public void LockedPacks_ListedPackStaysLockedUntilItsDateOrPurchase_UnlistedAskShowsNothing()
	{
		Packs.Init();
		DeliverRemoteData(Pack(3, DateTime.Now.AddDays(1)));
		Assert.False(Player.IsLevelPackUnlocked(3));

		// A listed pack marked as not locked counts as unlocked even before its date.
		DeliverRemoteData(Pack(3, DateTime.Now.AddDays(1), false));
		Assert.True(Player.IsLevelPackUnlocked(3));

		Player.Reset();
		DeliverRemoteData(Pack(3, DateTime.Now.AddDays(-1)));
		// After Reset, a date one day in the past unlocks the listed pack without a purchase.
		Assert.True(Player.IsLevelPackUnlocked(3));

		Packs.AskPlayerToUnlockPopup(2, id => { });
		// Pack 2 is not in the list, so asking shows no popup and logs no unlock request.
		Assert.Empty(UnityAnalyticsService.Events.FindAll(e => e.StartsWith("level_pack_unlock_request")));
	}
}
