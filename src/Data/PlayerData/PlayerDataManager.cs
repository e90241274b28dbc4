/*
 * Keeps the player's saved progress in one PlayerData object and answers queries about it: most
 * public members forward straight to that object, while star, score, playtime and completion
 * totals add up per-level values over the level packs and level IDs listed by GameDataManager.
 * Construction attaches audio, sync and ad-reward handlers and then loads data through
 * PlayerDataReader, creating, migrating and applying a fresh object if nothing can be read. Save
 * stamps the data, writes it locally and uploads it when sync is enabled. A finished sync leads to
 * DownloadData, which either merges the remote copy or asks the player once whether to use sync.
 * DataUpdated is raised after Reset and after a successful merge.
 */
using System;
using System.Collections.Generic;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.Audio;
using Tortavel.Kubiko.Data.PlayerData.Models;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.GameData.Models;
using Tortavel.Kubiko.Settings;
using Tortavel.ToolKit;
using Tortavel.Kubiko.UserInterface.Popups;

namespace Tortavel.Kubiko.Data.PlayerData
{
	/// <summary>
	/// Every query and mutation goes through _data, so it must never be null once construction
	/// ends; Load ensures that by creating a new PlayerData when reading fails.
	/// </summary>
	public class PlayerDataManager
	{
		//Default singleton values
		static PlayerDataManager instance;
		
		//Class variables
		PlayerData _data;
		/// <summary>
		/// Created on the first Load and reused afterwards; Save uses it without a null check, so
		/// Save depends on Load having already run.
		/// </summary>
		PlayerDataReader _dataReader;

		/// <summary>
		/// Raised only after Reset and after a merge of non-null sync data; the null checks before
		/// raising it cover the case with no subscribers.
		/// </summary>
		public event Action DataUpdated;

		/// <summary>
		/// The first access builds the manager, which synchronously attaches listeners and loads
		/// data; every later access returns that same object.
		/// </summary>
		public static PlayerDataManager Instance { 
			get { 
				if(instance == null) {
					instance = new PlayerDataManager();
				}
				return instance;
			}
		}

		/// <summary>
		/// Each call attaches another set of handlers and loads again, independently of the object
		/// held by Instance.
		/// </summary>
		public PlayerDataManager() {
			Initialize();
		}

		public void LoadOnStart() {
			
		}

		/// <summary>
		/// Handlers are attached before Load; if Load's final push of sound and music state into
		/// AudioManager raises the state events, the handlers write into _data, which is already
		/// assigned by then.
		/// </summary>
		void Initialize() {
			CreateEventListeners();

			//Load game/player data
			Load();
		}

		//========= DATA METHODS ===========//
		public void CompleteLevel(int id, int gameModeID, float playtime, List<int> hintsUsed, int rotations, int difficulty, bool completedInEndlessMode) {
			// The result is recorded first so that the interstitial and rate-me counters,
			// UnlocksManager.CheckUnlocks and the score totals below all see the new completion;
			// nothing here saves to disk.
			_data.CompleteLevel(id, gameModeID, playtime, hintsUsed, rotations, difficulty, completedInEndlessMode);

			_data.RegisterInterstitialsEvent();
			SimpleSingleton<RateMeController>.Instance.RegisterEvent();

			//check achievements
			SimpleSingleton<UnlocksManager>.Instance.CompleteLevel(playtime);
			SimpleSingleton<UnlocksManager>.Instance.CheckUnlocks();

			LevelPackData levelPack = GameDataManager.Instance.GetLevelPackForLevel(id);
			if(levelPack != null) {
				// Submitted scores always use game mode 0, whatever gameModeID was passed; for
				// example, a pack whose levels score 100, 250 and 0 submits 350.
				int levelPackScore = GetScoreForLevelPackInGameMode(levelPack.id, 0);
				int totalScore = GetTotalScore(0);
				
				SimpleSingleton<APIManager>.Instance.Score.SubmitScoreForLevelPack(levelPackScore, levelPack.id);
				SimpleSingleton<APIManager>.Instance.Score.SubmitTotalScore(totalScore);
			}
		}

		public void UnlockLevel(int id) {
			_data.UnlockLevel(id);
		}
		
		#region other
		//If localiseNGUI is true, method will call LocalisationManager.LocalizeNGUI
		public void ChangeLanguage(LanguageCode languageCode, bool localiseNGUI = true) {
			// The choice is stored and saved before NGUI text is relocalised, so a caller passing
			// false still gets the language persisted.
			_data.ChangeLangauge(languageCode);
			SimpleSingleton<LocalisationManager>.Instance.ChangeLanguage(languageCode);

			Save();

			if(localiseNGUI)
				SimpleSingleton<LocalisationManager>.Instance.LocalizeNGUI();
		}

		public void RegisterRateMeEvent() {
			_data.RegisterRateMeEvent();
		}

		public void ResetRateMeEventsCounter() {
			_data.ResetRateMeEventsCounter();
		}

		public void ResetIntersititalsEvents() {
			_data.ResetIntersititalsEvents();
		}

		public void RegisterRateMeDate() {
			_data.RegisterRateMeDate();
		}

		public void RegisterBootupAdDate() {
			_data.RegisterBootupAdDate();
		}

		public void DontDisplayRateMePopup() {
			_data.DontDisplayRateMePopup();
		}
		
		public void MarkTutorialAsCompleted(int tutorial) {
			_data.MarkTutorialAsCompleted(tutorial);
		}

		public void RequestGameCenterLogin() {
			_data.RequestGameCenterLogin();
		}

		public void SetUseDataSync(bool state) {
			_data.SetUseDataSync(state);
		}

		public void DisableAds() {
			_data.DisableAds();
		}

		public void RewardForRating() {
			_data.RewardForRating();
		}

		/// <summary>
		/// RegisterLaunch and UnlockPromo save immediately, while the other mutators in this region
		/// only change memory and rely on a later Save.
		/// </summary>
		public void RegisterLaunch() {
			_data.RegisterLaunch();
			Save();
		}
		
		public void UnlockPromo() {
			_data.UnlockPromo();
			Save();
		}
		#endregion
		
		public bool IsTutorialCompleted(int tutorial) {
			return _data.IsTutorialCompleted(tutorial);
		}
		
		public int GetCurrentGameModeID() {
			return _data.GetCurrentGameModeID();
		}
		
		public bool IsLevelWithIDCompletedInGameModeWithID(int levelID, int gameModeID) {
			return _data.IsLevelWithIDCompletedInGameModeWithID(levelID, gameModeID);
		}
		
		/// <summary>
		/// Returns 0 for a pack with no levels; a pack of 10 levels with 7 completed in the given
		/// mode returns 7.
		/// </summary>
		public int GetNumberOfCompletedLevelsForLevelPackInGameMode(int levelPackID, int gameModeID) {
			int count = 0;
			
			foreach(int levelID in GameDataManager.Instance.GetIDsOfAllLevelsInLevelPackWithID(levelPackID)) {
				if(IsLevelWithIDCompletedInGameModeWithID(levelID, gameModeID)) {
					count ++;
				}
			}
			
			return count;
		}

		/// <summary>
		/// Saves only when _data reports that the pack actually changed state and saveGame is true,
		/// so unlocking an already unlocked pack writes nothing.
		/// </summary>
		public void UnlockLevelPack(int levelpackID, bool sendMessage, bool saveGame = true) {
			if(_data.UnlockLevelPack(levelpackID)) {
				if(saveGame)
					Save();
			}
		}

		/// <summary>
		/// Each call first runs UnlocksManager.CheckLevelPacksUnlock as a side effect;
		/// MORE_GAMES_ID and MORE_LEVELS_ID are reported unlocked without consulting _data.
		/// </summary>
		public bool IsLevelPackUnlocked(int levelPackID) {
			SimpleSingleton<UnlocksManager>.Instance.CheckLevelPacksUnlock();
			
			if(levelPackID == GlobalSettings.MORE_GAMES_ID || levelPackID == GlobalSettings.MORE_LEVELS_ID)
				return true;
			
			return _data.IsLevelPackUnlocked(levelPackID);
		}

		/// <summary>
		/// Walks the packs in GameDataManager's order, unlocks and saves the first one reported
		/// locked, then stops; if every pack is unlocked nothing happens.
		/// </summary>
		public void UnlockFirstLockedLevelPack() {
			List<LevelPackData> allLevelPacks = GameDataManager.Instance.GetLevelPacks();
        
			foreach(LevelPackData pack in allLevelPacks)
			{
				if(!IsLevelPackUnlocked(pack.id))
				{
					UnlockLevelPack(pack.id, true, true);
					break;
				}
			}
		}

		/// <summary>
		/// Counts completions in game mode 0 only.
		/// </summary>
		public int GetNumberOfCompletedLevelsForLevelPackInAllGameModes(int levelPackID) {
			return GetNumberOfCompletedLevelsForLevelPackInGameMode(levelPackID, 0);
		}

		/// <summary>
		/// gameModeID is not used: the mode-0 completed count is compared with the pack size, so 12
		/// of 12 returns true and a pack with 0 levels counts as completed because 0 &gt;= 0.
		/// </summary>
		public bool IsLevelPackWithIDCompletedInGameModeWithID(int levelpackID, int gameModeID) {
			int numberOfCompletedLevels = GetNumberOfCompletedLevelsForLevelPackInAllGameModes(levelpackID);
			int numberOfLevelsInLevelPack = GameDataManager.Instance.GetNumberOfLevelsInLevelPack(levelpackID);
			
			return numberOfCompletedLevels >= numberOfLevelsInLevelPack;
		}

		public bool IsLevelPackWithIDCompletedInAnyGameMode(int levelpackID) {
			return IsLevelPackWithIDCompletedInGameModeWithID(levelpackID, 0);
		}

		/// <summary>
		/// Sums per-level stars for every pack GameDataManager lists; levels outside those packs
		/// add nothing.
		/// </summary>
		public int GetTotalStars(int gameModeID) {
			List<LevelPackData> levelpacks = GameDataManager.Instance.GetLevelPacks();
			
			int starCount = 0;
			
			foreach(LevelPackData levelpack in levelpacks) {
				starCount += GetNumberOfStarsForLevelPackInGameMode(levelpack.id, gameModeID);
			}
			
			return starCount;
		}

		/// <summary>
		/// The first loop counts the packs that must be finished: packs not handled by
		/// LockedPacksManager always count, handled ones only once unlocked. With 5 packs, 2
		/// handled and 1 of those unlocked, 4 are required, and the game is complete once at least
		/// 4 packs are completed in mode 0.
		/// </summary>
		public bool IsGameCompleted() {
			List<LevelPackData> levelpacks = GameDataManager.Instance.GetLevelPacks();

			//locked level packs only count once they are unlocked
			int lockedLevelpacks = 0;
			foreach(LevelPackData levelpack in levelpacks) {
				
				if(SimpleSingleton<LockedPacksManager>.Instance.IncludesLevelPack(levelpack.id))
				{
					if(IsLevelPackUnlocked(levelpack.id))
					{
						lockedLevelpacks ++;
					}
				}
				else
				{
					lockedLevelpacks++;
				}
			}
			
			int completedLevelpacks = 0;
			
			foreach(LevelPackData levelpack in levelpacks) {
				if(IsLevelPackWithIDCompletedInAnyGameMode(levelpack.id)) {
					completedLevelpacks ++;
				}
			}
			
			return completedLevelpacks >= lockedLevelpacks;
		}

		public int GetTotalStars() {
			return GetTotalStars (0);
		}
		
		public int GetNumberOfStarsForLevelPackInGameMode(int levelPackID, int gameModeID) {
			int starCount = 0;
			
			foreach(int levelID in GameDataManager.Instance.GetIDsOfAllLevelsInLevelPackWithID(levelPackID)) {
				starCount += GetNumberOfStarsForLevelInGameMode(levelID, gameModeID);
			}
			
			return starCount;
		}

		public int GetNumberOfStarsForLevelInGameMode(int levelID, int gameModeID) {
			return _data.GetNumberOfStarsForLevelWithIDInGameModeWithID(levelID, gameModeID);
		}
		
		/// <summary>
		/// Score totals follow the same pack-by-pack summation as stars, so the total always equals
		/// the sum of the per-pack scores submitted in UploadScore.
		/// </summary>
		public int GetTotalScore(int gameModeID) {
			List<LevelPackData> levelpacks = GameDataManager.Instance.GetLevelPacks();
			
			int score = 0;
			
			foreach(LevelPackData levelpack in levelpacks) {
				score += GetScoreForLevelPackInGameMode(levelpack.id, gameModeID);
			}
			
			return score;
		}
		
		/// <summary>
		/// Playtime is summed as float across all packs and their levels for the given mode.
		/// </summary>
		public float GetTotalPlaytime(int gameModeID) {
			List<LevelPackData> levelpacks = GameDataManager.Instance.GetLevelPacks();
			
			float playtime = 0;
			
			foreach(LevelPackData levelpack in levelpacks) {
				playtime += GetPlaytimeForLevelPackInGameMode(levelpack.id, gameModeID);
			}
			
			return playtime;
		}

		public int GetScoreForLevelPackInGameMode(int levelPackID, int gameModeID) {
			int score = 0;
			
			foreach(int levelID in GameDataManager.Instance.GetIDsOfAllLevelsInLevelPackWithID(levelPackID)) {
				score += GetScoreForLevelInGameMode(levelID, gameModeID);
			}
			
			return score;
		}
		
		public float GetPlaytimeForLevelPackInGameMode(int levelPackID, int gameModeID) {
			float playtime = 0;
			
			foreach(int levelID in GameDataManager.Instance.GetIDsOfAllLevelsInLevelPackWithID(levelPackID)) {
				playtime += GetPlaytimeForLevelInGameMode(levelID, gameModeID);
			}
			
			return playtime;
		}

		public int GetScoreForLevelInGameMode(int levelID, int gameModeID) {
			return _data.GetScoreForLevelInGameMode(levelID, gameModeID);
		}
		
		public float GetPlaytimeForLevelInGameMode(int levelID, int gameModeID) {
			return _data.GetPlaytimeForLevelInGameMode(levelID, gameModeID);
		}

		public bool IsLevelWithIDUnlocked(int levelID) {
			return _data.IsLevelWithIDUnlocked(levelID);
		}

		/// <summary>
		/// Returns true for an empty list and stops at the first level that is not completed.
		/// </summary>
		public bool AreLevelsWithIDsCompletedInGameModeWithID(List<int> levelsIDs, int gameModeID) {
			foreach(int levelsID in levelsIDs) {
				if(!IsLevelWithIDCompletedInGameModeWithID(levelsID, gameModeID)) {
					return false;
				}
			}

			return true;
		}

		public int GetNumberOfLevelsCompletedInGameModeWithID(int gameModeID) {
			return _data.GetNumberOfLevelsCompletedInGameModeWithID(gameModeID);
		}

		public int GetNumberOfLevelsCompletedForCurrentGameMode() {
			return GetNumberOfLevelsCompletedInGameModeWithID(GetCurrentGameModeID());
		}

		public int GetRateMeEventsCounter() {
			return _data.RateMeEventsCounter;
		}
		
		public int GetInterstitialsEvents() {
			return _data.InterstitialsEvents;
		}
		
		/// <summary>
		/// The setter writes straight into _data without saving.
		/// </summary>
		public int InterstitialsCounter {
			get {
				return _data.InterstitialsCounter;
			}
			set {
				_data.InterstitialsCounter = value;
			}
		}

		public DateTime GetRateMeDisplayDate() {
			return _data.RateMeDisplayDate;
		}
		
		public DateTime GetBootupAdDisplayDate() {
			return _data.BootupAdDate;
		}

		public bool DisplayRateMePopup {
			get {
				return _data.DisplayRateMePopup;
			}
		}

		/// <summary>
		/// Analytics and the score service are told only when _data reports a new unlock; unlocking
		/// an already unlocked achievement returns false and sends nothing.
		/// </summary>
		public bool UnlockAchievementWithID(int achievementID) {
			bool newAchievementUnlocked = _data.UnlockAchievementWithID(achievementID);
			
			if(newAchievementUnlocked) {
				SimpleSingleton<APIManager>.Instance.Analytics.LogUnlockAchievement(achievementID);
				SimpleSingleton<APIManager>.Instance.Score.UnlockAchievement(achievementID);
			}
			
			return newAchievementUnlocked;
		}

		public bool IsAchievementWithIDUnlocked(int achievementID) {
			return _data.IsAchievementWithIDUnlocked(achievementID);
		}

		/// <summary>
		/// Every achievement that is unlocked locally is sent again through RestoreAchievement,
		/// whether or not it was sent before.
		/// </summary>
		public void UploadAchievements() {
			List<AchievementData> achievements = GameDataManager.Instance.GetAllAchievements();
			foreach(AchievementData data in achievements) {
				if(IsAchievementWithIDUnlocked(data.id)) {
					SimpleSingleton<APIManager>.Instance.Score.RestoreAchievement(data.id);
				}	
			}
		}
		
		/// <summary>
		/// Sends each pack's mode-0 score, then the overall total, matching what CompleteLevel
		/// submits after a level.
		/// </summary>
		public void UploadScore() {
			List<LevelPackData> allLevelPacks = GameDataManager.Instance.GetLevelPacks();
			
			foreach(LevelPackData data in allLevelPacks) {
				int score = GetScoreForLevelPackInGameMode(data.id, 0);
				SimpleSingleton<APIManager>.Instance.Score.SubmitScoreForLevelPack(score, data.id);
			}

			int totalScore = GetTotalScore(0);

			SimpleSingleton<APIManager>.Instance.Score.SubmitTotalScore(totalScore);
		}

		public bool GameCenterLoginRequested {
			get {
				return _data.GameCenterLoginRequested;
			}
		}

		public bool UseDataSync {
			get {
				return _data.UseDataSync;
			}
		}

		public bool AdsEnabled {
			get {
				return _data.AdsEnabled;
			}
		}

		public bool RewardedForRating {
			get {
				return _data.RewardedForRating;
			}
		}
		
		public bool FirstLaunch {
			get {
				return _data.FirstLaunch;
			}
		}
		
		public bool PromoVersion {
			get {
				return _data.PromoVersion;
			}
		}
		
		/// <summary>
		/// Read from the current _data on every access, so it follows the object that Load
		/// installs.
		/// </summary>
		public Wallet Wallet {
			get {
				return _data.wallet;
			}
		}

		//========= 	SOUND/MUSIC 	  ===========//
		public void SetSoundState(bool state) {
			// The sound and music setters change only memory; the state persists at the next Save.
			_data.SetSoundState(state);
		}
		
		public void SetMusicState(bool state) {
			_data.SetMusicState(state);
		}
		
		public bool GetSoundState() {
			return _data.GetSoundState();
		}
		
		public bool GetMusicState() {
			return _data.GetMusicState();
		}
		
		//========= LOADING AND SAVING ===========//
		public bool Save() {
			// The timestamp is updated before writing, so the local file and the uploaded copy
			// carry the same one; the upload is attempted even if the local save failed, and only
			// the local result is returned.
			_data.UpdateTimestamp();
			
			bool success = _dataReader.Save(_data);
			UploadData();
			
			return success;
		}

		/// <summary>
		/// Any previous data is destroyed before being replaced. Loaded and newly created data both
		/// go through migration, and the language and audio settings are then pushed out from the
		/// data; a newly created object is not saved here.
		/// </summary>
		public void Load() {
			if(_dataReader == null) {
				_dataReader = new PlayerDataReader();
			}

			if(_data != null) {
				//explicitly remove previously held data
				_data.Destroy();
				_data = null;
			}

			_data = _dataReader.Load();

			if(_data == null) {
				
				ZedLogger.Log("Can't load player data. " +
				"Creating new one instead with language: " +
				Language.CurrentLanguage() + ".", LoggerContext.General);

				_data = new PlayerData();
				_data.ChangeLangauge(Language.CurrentLanguage());
			}

			MigrateDataBetweenVersions(_data);
			
			SimpleSingleton<LocalisationManager>.Instance.ChangeLanguage(_data.GetCurrentLanguage());
			AudioManager.Instance.SetSoundAndMusicState(GetSoundState(), GetMusicState());
		}

		/// <summary>
		/// Clears the data, saves it (which may also upload it), and only then notifies listeners.
		/// </summary>
		public void Reset() {
			ZedLogger.Log("Resetting game data", LoggerContext.General);

			_data.Reset();
			Save();

			if(DataUpdated != null)
				DataUpdated();
		}

		//========= CALLBACKS ===========//
		void OnSyncFinished() {
			ZedLogger.Log("OnSyncFinished", LoggerContext.iCloud);
			DownloadData();
		}

		void UploadData() {
			//Only upload data if active
			if(_data.UseDataSync) {
				SimpleSingleton<APIManager>.Instance.Sync.SavePlayerData(_data);
			}
		}

		/// <summary>
		/// The asked flag is set right after the popup is shown rather than when it is answered, so
		/// the player is asked at most once; confirming turns sync on and calls DownloadData again,
		/// which then takes the merge branch. Neither branch saves.
		/// </summary>
		void DownloadData() {
			//Only download data if active
			ZedLogger.Log("DownloadData, use data sync: " + _data.UseDataSync, LoggerContext.iCloud);
			if(_data.UseDataSync) {
				MergeData(SimpleSingleton<APIManager>.Instance.Sync.GetPlayerData());
			} else if(!_data.AskedToUseSync) {
				PopupManager.Instance.ShowUseICloudDataConfirmPopup(
					OniCloudConfirmPopupConfirm,
					OniCloudConfirmPopupCancel);
				
				_data.MarkAsAskedToUseSync();
			}
		}

		/// <summary>
		/// Null remote data is ignored and raises no event; remote data is migrated to the current
		/// build before merging so both objects share one format.
		/// </summary>
		void MergeData(PlayerData dataToMerge) {
			ZedLogger.Log("MergeData, dataToMerge: " + dataToMerge, LoggerContext.iCloud);
			
			if(dataToMerge != null) {

				ZedLogger.Log("MergeData, step 2", LoggerContext.iCloud);
				ZedLogger.Log("Merging data: " + dataToMerge.GameVersion + ", build: " + dataToMerge.BuildNumber +
				    ", " + dataToMerge.GetCurrentLanguage(), LoggerContext.iCloud);

				//Migrate data from older version to the current version
				MigrateDataBetweenVersions(dataToMerge);

				//Merge
				_data.Merge(dataToMerge);

				if(DataUpdated != null)
					DataUpdated();
			}
		}

		void OniCloudConfirmPopupConfirm() {
			_data.SetUseDataSync(true);
			
			DownloadData();
		}
		
		/// <summary>
		/// Only turns sync off; the asked flag was already set when the popup was shown.
		/// </summary>
		void OniCloudConfirmPopupCancel() {
			_data.SetUseDataSync(false);
		}

		/// <summary>
		/// Serialises the current _data with UnitySerializer on every access.
		/// </summary>
		public byte[] DataBytes {
			get {
				return Serialization.UnitySerializer.Serialize(_data);
			}
		}

		/// <summary>
		/// The target build and version come from GlobalSettings; this runs both on loaded data and
		/// on data received from sync.
		/// </summary>
		void MigrateDataBetweenVersions(PlayerData data) {
			data.MigrateVersion(GlobalSettings.Instance.BuildNumber, GlobalSettings.Instance.GameVersion);
		}
		
		//========= 		LISTENERS 	  ==========//
		void CreateEventListeners() {

			AudioManager.Instance.soundStateUpdate += OnSoundStateUpdate;
			AudioManager.Instance.musicStateUpdate += OnMusicStateUpdate;
			
			SimpleSingleton<APIManager>.Instance.Sync.SyncFinished += OnSyncFinished;
			SimpleSingleton<APIManager>.Instance.AdsMediation.GrantReward += OnGrantReward;
		}

		/// <summary>
		/// Detaches exactly the four handlers that CreateEventListeners attaches.
		/// </summary>
		void RemoveEventListeners() {
			AudioManager.Instance.soundStateUpdate -= OnSoundStateUpdate;
			AudioManager.Instance.musicStateUpdate -= OnMusicStateUpdate;
			
			SimpleSingleton<APIManager>.Instance.Sync.SyncFinished -= OnSyncFinished;
			SimpleSingleton<APIManager>.Instance.AdsMediation.GrantReward -= OnGrantReward;
		}
		
		void OnSoundStateUpdate(bool state) {
			SetSoundState(state);
		}
		
		void OnMusicStateUpdate(bool state) {
			SetMusicState(state);
		}

		/// <summary>
		/// Adds the configured coin reward and shows a localised message whose format string
		/// receives that same coin count.
		/// </summary>
		void OnGrantReward() {
			Wallet.AddCoins(GlobalSettings.Instance.CoinsRewardForVideoAd, true);

			PopupManager.Instance.ShowMessagePopup(null, string.Format(
				SimpleSingleton<LocalisationManager>.Instance.Get("MESSAGE_COINS_ADDED", LocalisationPages.General),
				GlobalSettings.Instance.CoinsRewardForVideoAd));
		}
	}
}
