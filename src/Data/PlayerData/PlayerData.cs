/*
 * Keeps one player's progress and settings in private fields and collections. Every level query
 * goes through GetLevel: writes pass create true and make a LevelState on demand, while reads pass
 * false and answer false or 0 for a level with no state, so reading never adds entries. Unlocked
 * packs, achievements and completed tutorials are int lists kept free of repeats by Add. Reset and
 * Destroy clear the progress, and Merge folds another PlayerData's progress into this one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Tortavel.Kubiko.Data.PlayerData.Models;

namespace Tortavel.Kubiko.Data.PlayerData
{
	/// <summary>
	/// Everything the player's progress and settings hold; saved whole through UnitySerializer.
	/// Nothing here reaches PlayerDataManager.Instance, which is being built while this is made.
	/// </summary>
	[SerializeAll]
	public class PlayerData
	{
		/// <summary>
		/// Keyed by level id. In this class entries are added only by GetLevel with create true,
		/// which CompleteLevel, UnlockLevel and Merge use.
		/// </summary>
		Dictionary<int, LevelState> _levels = new Dictionary<int, LevelState>();
		/// <summary>
		/// These three lists work as sets because they only grow through Add, which refuses an id
		/// already held; lookups are linear scans.
		/// </summary>
		List<int> _unlockedLevelPacks = new List<int>();
		List<int> _unlockedAchievements = new List<int>();
		List<int> _completedTutorials = new List<int>();

		bool _soundOn = true;
		bool _musicOn = true;
		/// <summary>
		/// Until ChangeLangauge is called this holds the enum's default value, the first member,
		/// EN.
		/// </summary>
		LanguageCode _language;

		bool _useDataSync;
		bool _askedToUseSync;

		int _rateMeEventsCounter;
		/// <summary>
		/// Holds DateTime.MinValue until RegisterRateMeDate stores the current UTC time;
		/// _bootupAdDate and _timestamp behave the same way.
		/// </summary>
		DateTime _rateMeDisplayDate;
		bool _displayRateMePopup = true;
		bool _rewardedForRating;

		int _interstitialsEvents;
		int _interstitialsCounter;
		DateTime _bootupAdDate;

		bool _gameCenterLoginRequested;
		bool _adsEnabled = true;
		bool _promoVersion;
		bool _firstLaunch = true;

		Wallet _wallet = new Wallet();

		/// <summary>
		/// Stays null, like _buildNumber at 0, until MigrateVersion stamps the running build.
		/// </summary>
		string _gameVersion;
		int _buildNumber;
		DateTime _timestamp;

		//========= LEVELS ===========//
		public void CompleteLevel(int id, int gameModeID, float playtime, List<int> hintsUsed, int rotations, int difficulty, bool completedInEndlessMode)
		{
			// create is true, so a level with no state yet, even one never unlocked, gets a
			// LevelState before the completion is recorded.
			GetLevel(id, true).Complete(gameModeID, playtime, hintsUsed, rotations, difficulty, completedInEndlessMode);
		}

		public void UnlockLevel(int id)
		{
			GetLevel(id, true).Unlock();
		}

		public bool IsLevelWithIDUnlocked(int id)
		{
			// create is false, so asking about an unknown id adds nothing; a missing level counts
			// as locked.
			LevelState level = GetLevel(id, false);
			return level != null && level.unlocked;
		}

		public bool IsLevelWithIDCompletedInGameModeWithID(int levelID, int gameModeID)
		{
			LevelState level = GetLevel(levelID, false);
			return level != null && level.IsCompletedInGameModeWithID(gameModeID);
		}

		public int GetNumberOfStarsForLevelWithIDInGameModeWithID(int levelID, int gameModeID)
		{
			LevelState level = GetLevel(levelID, false);
			// A level with no state reports 0, for example level 5 never played gives 0 stars in
			// any mode.
			return level != null ? level.GetNumberOfStarsInGameModeWithID(gameModeID) : 0;
		}

		public int GetScoreForLevelInGameMode(int levelID, int gameModeID)
		{
			LevelState level = GetLevel(levelID, false);
			return level != null ? level.GetScoreInGameModeWithID(gameModeID) : 0;
		}

		public float GetPlaytimeForLevelInGameMode(int levelID, int gameModeID)
		{
			LevelState level = GetLevel(levelID, false);
			return level != null ? level.GetPlaytimeInGameModeWithID(gameModeID) : 0;
		}

		public int GetNumberOfLevelsCompletedInGameModeWithID(int gameModeID)
		{
			int count = 0;
			// Only levels that have a state are counted; a level with no entry cannot have been
			// completed.
			foreach (LevelState level in _levels.Values)
				if (level.IsCompletedInGameModeWithID(gameModeID))
					count++;

			return count;
		}

		/// <summary>
		/// The game plays one mode; 0 stands for any mode.
		/// </summary>
		public int GetCurrentGameModeID()
		{
			return 0;
		}

		LevelState GetLevel(int id, bool create)
		{
			LevelState level;
			// TryGetValue leaves level null when the id is absent. With create false that null is
			// returned; with create true a new state is stored under the id and returned.
			if (!_levels.TryGetValue(id, out level) && create)
			{
				level = new LevelState(id);
				_levels[id] = level;
			}

			return level;
		}

		//========= PACKS, ACHIEVEMENTS, TUTORIALS ===========//
		/// <summary>
		/// True only when the pack was not unlocked before.
		/// </summary>
		public bool UnlockLevelPack(int id)
		{
			// The bool from Add lets a caller tell a first unlock (true) from a repeat (false).
			return Add(_unlockedLevelPacks, id);
		}

		public bool IsLevelPackUnlocked(int id)
		{
			return _unlockedLevelPacks.Contains(id);
		}

		public bool UnlockAchievementWithID(int id)
		{
			return Add(_unlockedAchievements, id);
		}

		public bool IsAchievementWithIDUnlocked(int id)
		{
			return _unlockedAchievements.Contains(id);
		}

		public void MarkTutorialAsCompleted(int tutorial)
		{
			// The result of Add is dropped, so marking a tutorial twice changes nothing.
			Add(_completedTutorials, tutorial);
		}

		public bool IsTutorialCompleted(int tutorial)
		{
			return _completedTutorials.Contains(tutorial);
		}

		static bool Add(List<int> list, int id)
		{
			if (list.Contains(id))
				return false;

			list.Add(id);
			return true;
		}

		//========= SETTINGS ===========//
		public void ChangeLangauge(LanguageCode languageCode)
		{
			_language = languageCode;
		}

		public LanguageCode GetCurrentLanguage()
		{
			return _language;
		}

		public void SetSoundState(bool state)
		{
			_soundOn = state;
		}

		public void SetMusicState(bool state)
		{
			_musicOn = state;
		}

		public bool GetSoundState()
		{
			return _soundOn;
		}

		public bool GetMusicState()
		{
			return _musicOn;
		}

		public void SetUseDataSync(bool state)
		{
			_useDataSync = state;
		}

		public void MarkAsAskedToUseSync()
		{
			_askedToUseSync = true;
		}

		public bool UseDataSync
		{
			get { return _useDataSync; }
		}

		public bool AskedToUseSync
		{
			get { return _askedToUseSync; }
		}

		public void RegisterRateMeEvent()
		{
			_rateMeEventsCounter++;
		}

		public void ResetRateMeEventsCounter()
		{
			_rateMeEventsCounter = 0;
		}

		public void RegisterRateMeDate()
		{
			_rateMeDisplayDate = DateTime.UtcNow;
		}

		public void DontDisplayRateMePopup()
		{
			_displayRateMePopup = false;
		}

		public void RewardForRating()
		{
			_rewardedForRating = true;
		}

		public int RateMeEventsCounter
		{
			get { return _rateMeEventsCounter; }
		}

		public DateTime RateMeDisplayDate
		{
			get { return _rateMeDisplayDate; }
		}

		public bool DisplayRateMePopup
		{
			get { return _displayRateMePopup; }
		}

		public bool RewardedForRating
		{
			get { return _rewardedForRating; }
		}

		public void RegisterInterstitialsEvent()
		{
			_interstitialsEvents++;
		}

		public void ResetIntersititalsEvents()
		{
			_interstitialsEvents = 0;
		}

		public int InterstitialsEvents
		{
			get { return _interstitialsEvents; }
		}

		public int InterstitialsCounter
		{
			get { return _interstitialsCounter; }
			// Unlike InterstitialsEvents, which only counts up or resets to 0, this counter can be
			// set to any value from outside.
			set { _interstitialsCounter = value; }
		}

		public void RegisterBootupAdDate()
		{
			_bootupAdDate = DateTime.UtcNow;
		}

		public DateTime BootupAdDate
		{
			get { return _bootupAdDate; }
		}

		public void RequestGameCenterLogin()
		{
			_gameCenterLoginRequested = true;
		}

		public bool GameCenterLoginRequested
		{
			get { return _gameCenterLoginRequested; }
		}

		public void DisableAds()
		{
			_adsEnabled = false;
		}

		public bool AdsEnabled
		{
			get { return _adsEnabled; }
		}

		public void UnlockPromo()
		{
			_promoVersion = true;
		}

		public bool PromoVersion
		{
			get { return _promoVersion; }
		}

		public void RegisterLaunch()
		{
			_firstLaunch = false;
		}

		public bool FirstLaunch
		{
			get { return _firstLaunch; }
		}

		public Wallet wallet
		{
			get { return _wallet; }
		}

		//========= VERSION ===========//
		public void UpdateTimestamp()
		{
			_timestamp = DateTime.UtcNow;
		}

		public string GameVersion
		{
			get { return _gameVersion; }
		}

		public int BuildNumber
		{
			get { return _buildNumber; }
		}

		/// <summary>
		/// Stamps the data with the running build; no saved layout has changed between versions.
		/// </summary>
		public void MigrateVersion(int buildNumber, string gameVersion)
		{
			// Overwrites whatever build and version the loaded data carried; nothing else is
			// converted.
			_buildNumber = buildNumber;
			_gameVersion = gameVersion;
		}

		//========= RESET AND MERGE ===========//
		/// <summary>
		/// Clears the progress. Coins, settings and the rate-me and ad state stay.
		/// </summary>
		public void Reset()
		{
			// Destroy runs first and clears the progress collections; the wallet's own Reset
			// follows. Settings, rate-me, ad and version fields are not touched.
			Destroy();
			_wallet.Reset();
		}

		public void Destroy()
		{
			// Only the four progress collections are emptied; the wallet, settings and counters
			// keep their values.
			_levels.Clear();
			_unlockedLevelPacks.Clear();
			_unlockedAchievements.Clear();
			_completedTutorials.Clear();
		}

		/// <summary>
		/// Adds another device's progress: each level's completions and the wallet's transactions
		/// join by UUID; unlocked packs, achievements and tutorials join as sets.
		/// </summary>
		public void Merge(PlayerData data)
		{
			// create true gives levels that exist only in the other data a fresh state before
			// merging. For example, if only the other side has level 7, a new LevelState(7) is
			// added and then merged with it.
			foreach (LevelState level in data._levels.Values)
				GetLevel(level.id, true).Merge(level);

			_wallet.Merge(data._wallet);

			// Add skips ids already held, so each list becomes the union, with this side's order
			// first: {1, 2} merged with {2, 3} gives {1, 2, 3}. Settings, counters and version
			// fields are not merged.
			foreach (int id in data._unlockedLevelPacks)
				Add(_unlockedLevelPacks, id);
			foreach (int id in data._unlockedAchievements)
				Add(_unlockedAchievements, id);
			foreach (int id in data._completedTutorials)
				Add(_completedTutorials, id);
		}
	}
}
