/*
 * Holds the game's static content in memory: level packs with their levels, game modes, hints,
 * achievements, leaderboards and languages, each in its own list in creation order. Callers fill
 * it through the Create methods. Level packs must exist before their levels, because
 * CreateLevelInLevelPack looks the pack up by id and fails otherwise. Queries walk the lists
 * linearly by id. The level-counting helpers combine per-pack results into global figures, such as
 * a level's overall position.
 */
using UnityEngine;
using System.Collections.Generic;

using Tortavel.Kubiko.Data.GameData.Adapters; 

using Tortavel.Kubiko.Data.GameData.Models;
using Tortavel.Kubiko.API;

namespace Tortavel.Kubiko.Data.GameData
{
	public class GameData
	{
		/// <summary>
		/// Each list keeps creation order, and the lookups scan it front to back, so where
		/// duplicate ids are accepted (achievements, leaderboards) the first matching entry wins.
		/// </summary>
		private List<LevelPackData> _levelPacks;
		private List<GameModeData> _gameModes;
		private List<HintData> _hints;
		private List<AchievementData> _achievements;
		private List<LeaderboardData> _leaderboards;
		private List<LanguageData> _languages;

		/// <summary>
		/// Id of the last game mode created with isDefault set; it stays 0 if no mode was flagged.
		/// </summary>
		private int _defaultGameModeID;

		/// <summary>
		/// Every list starts empty, so queries before any Create call return zero counts, null
		/// lookups or empty lists.
		/// </summary>
		public GameData ()
		{
			_levelPacks = new List<LevelPackData>();
			_gameModes = new List<GameModeData>();
			_hints = new List<HintData>();
			_achievements = new List<AchievementData>();
			_leaderboards = new List<LeaderboardData>();
			_languages = new List<LanguageData>();
		}

		
//--------------------------------------------------
// CREATE
//--------------------------------------------------

		public bool CreateLevelPack(int id, int position, bool enabled, string name, string background, string icon, int starsToUnlock, Color color, string decals)
		{
			// A duplicate id is rejected with false and leaves the list unchanged.
			if(IsLevelPackWithIdExists(id))
				return false;

			LevelPackData o = new LevelPackData(id, position, enabled, name, background, icon, starsToUnlock, color, decals);
			_levelPacks.Add(o);

			return true;
		}

		public bool CreateLevelInLevelPack(int id, int position, bool enabled, int levelPackId, string file, string name, string format, string xGroups, string yGroups, string zGroups, int xRotations, int yRotations, int zRotations, float backgroundDistance, float cameraSize, float scale, string rotations, int randomRotations, int maxRotations, bool wikipedia, float dofFocusHeight, float dofFocusDistance, float dofAperture, string background, float cameraAngleX)
		{
			// An unknown pack id returns false, so the pack must be created first; for a known
			// pack, success is whatever the pack's AddLevel reports.
			LevelPackData o = GetLevelPackWithId(levelPackId);

			if(o == null) {
				return false;
			}

			LevelData l = new LevelData(id, position, enabled, file, name, format, xGroups, yGroups, zGroups, xRotations, yRotations, zRotations, backgroundDistance, cameraSize, scale, rotations, randomRotations, maxRotations, wikipedia, dofFocusHeight, dofFocusDistance, dofAperture, background, cameraAngleX);

			return o.AddLevel(l);
		}

		public bool CreateGameMode(int id, bool enabled, string name, bool isDefault,int startScore, int scorePerSecond, int secondsForThreeStars, int secondsForTwoStars, int secondsForOneStar, int scoreForHintUse, int startCoins, float coinsPerSecond, float coinsPerHintUse, float scoreDifficultyModifier, float starsDifficultyModifier, int scoreForRotation)
		{
			if(IsGameModeWithIdExists(id))
				return false;

			GameModeData o = new GameModeData(id, enabled, name, isDefault, startScore, scorePerSecond, secondsForThreeStars, secondsForTwoStars, secondsForOneStar, scoreForHintUse, startCoins, coinsPerSecond, coinsPerHintUse, scoreDifficultyModifier, starsDifficultyModifier, scoreForRotation);
			_gameModes.Add(o);

			// A later default replaces an earlier one.
			if(isDefault)
				_defaultGameModeID = id;

			return true;
		}
		
		public bool CreateHint(int id, bool enabled, string name, int price)
		{
			if(IsHintWithIdExists(id))
				return false;
			
			HintData o = new HintData(id, enabled, name, price);
			_hints.Add(o);
			
			return true;
		}

		public bool CreateAchievement(int id, bool enabled, int position, string icon, string title, string description, string descriptionUnlocked, string unlockCondition, string iosGamecenterID, string macGamecenterID, string googleplayGameserviceID, int levelpackID, int findFirstNumbersAmount, float findFirstNumbersTime, float completeLevelInTime)
		{
			// Unlike packs, modes and hints, there is no duplicate-id check here and the call
			// always returns true; leaderboards and languages behave the same way.
			AchievementData o = new AchievementData(id, enabled, position, icon, title, description, descriptionUnlocked, unlockCondition, iosGamecenterID, macGamecenterID, googleplayGameserviceID, levelpackID, findFirstNumbersAmount, findFirstNumbersTime, completeLevelInTime);
			_achievements.Add(o);

			return true;
		}
		
		public bool CreateLeaderboard(int id, bool enabled, int position, string title, string iosGamecenterID, string macGamecenterID, string googleplayGameserviceID, int levelpackID)
		{
			LeaderboardData o = new LeaderboardData(id, enabled, position, title, iosGamecenterID, macGamecenterID, googleplayGameserviceID, levelpackID);
			_leaderboards.Add(o);
			
			return true;
		}
		
		public bool CreateLanguage(int id, bool enabled, int position, string name, string code)
		{
			LanguageData o = new LanguageData(id, position, enabled, name, code);
			_languages.Add(o);
			
			return true;
		}


//--------------------------------------------------
// HELPERS
//--------------------------------------------------

		public List<LevelPackData> GetLevelPacks()
		{
			// Returns the live list rather than a copy, so changes made by a caller alter this
			// store.
			return _levelPacks;
		}

		public int GetNumberOfLevelPacks()
		{
			return GetLevelPacks().Count;
		}

		public int GetNumberOfLevelsInLevelPack(int levelPackID)
		{
			LevelPackData o = GetLevelPackWithId(levelPackID);
			
			// An unknown pack id yields 0 rather than an error.
			if(o != null)
				return o.GetNumberOfLevels();

			return 0;
		}
		
		/// <summary>
		/// Sums GetNumberOfLevels over all packs; with no packs the result is 0.
		/// </summary>
		public int GetTotalNumberOfLevels()
		{
			int amount = 0;
			
			foreach(LevelPackData o in _levelPacks)
				amount += o.GetNumberOfLevels();
			
			return amount;
		}

		public LevelData GetLevelWithIndexFromLevelPack(int levelIndex, int levelPackID)
		{
			LevelPackData o = GetLevelPackWithId(levelPackID);

			if(o != null)
				return o.GetLevelWithIndex(levelIndex);

			return null;
		}

		public int GetNextLevelIndexForLevelPack(int levelIndex, int levelPackID)
		{
			LevelPackData o = GetLevelPackWithId(levelPackID);

			// -1 signals an unknown pack; for a known pack the result is whatever the pack's
			// GetNextIndex returns.
			if(o != null)
				return o.GetNextIndex(levelIndex);

			return -1;
		}

		public string GetBackgroundForLevelPack(int levelPackID)
		{
			LevelPackData o = GetLevelPackWithId(levelPackID);

			if(o != null)
				return o.background;

			return null;
		}
		
		public List<int> GetIDsOfFirstLevelsInAllLevelPacks()
		{
			List<int> l = new List<int>();
			
			// Relies on every pack having a level at index 0, since the id is read straight off
			// the returned level.
			foreach(LevelPackData o in GetLevelPacks())
				l.Add(o.GetLevelWithIndex(0).id);
			
			return l;
		}

		public List<int> GetIDsOfAllLevelsInLevelPackWithID(int levelPackID)
		{
			List<int> l = new List<int>();
			
			LevelPackData o = GetLevelPackWithId(levelPackID);
			// An unknown pack gives an empty list, not null.
			if(o != null) {
				List<LevelData> all = o.GetLevels();
				foreach(LevelData d in all) {
					l.Add(d.id);
				}
			}
			
			return l;
		}
		
		/// <summary>
		/// Ids come out pack by pack in list order, with each pack's levels in the order GetLevels
		/// returns them.
		/// </summary>
		public List<int> GetIDsOfAllLevels()
		{
			List<int> l = new List<int>();
			
			foreach(LevelPackData o in _levelPacks)
			{
				List<LevelData> all = o.GetLevels();
				foreach(LevelData d in all)
				{
					l.Add(d.id);
				}
			}
			
			return l;
		}

		/// <summary>
		/// Adds up the level counts of every pack before the one holding the level, then adds the
		/// level's position inside that pack. Example: packs of 10 and 12 levels, with the level at
		/// position 3 of the second pack, give 10 + 3 = 13. If no pack holds the level, the loop
		/// never breaks and the result is the total number of levels.
		/// </summary>
		public int GetLevelPositionInGlobalLevelsList(int levelID)
		{
			int pos = 0;

			for(int i = 0; i<_levelPacks.Count; i++)
			{
				LevelPackData o = _levelPacks[i];

				if(o.ContainsLevel(levelID))
				{
					pos += o.GetLevelPosition(levelID);
					break;
				}
				else
				{
					pos += o.GetNumberOfLevels();
				}
			}

			return pos;
		}

//--------------------------------------------------
// GETS
//--------------------------------------------------

		private LevelPackData GetLevelPackWithId(int id)
		{
			// Linear scan where the first match wins; returns null when none matches.
			foreach(LevelPackData o in _levelPacks)
				if(o.id == id)
					return o;

			return null;
		}

		public GameModeData GetGameModeWithId(int id)
		{
			foreach(GameModeData o in _gameModes)
				if(o.id == id)
					return o;
			
			return null;
		}

		public int GetDefaultGameModeID()
		{
			return _defaultGameModeID;
		}
		
		private HintData GetHintWithId(int id)
		{
			foreach(HintData o in _hints)
				if(o.id == id)
					return o;
			
			return null;
		}
		
		public HintData GetHintWithType(HintType type)
		{
			// Matches by type instead of id; since HintData maps every name to Simple, the first
			// hint created answers any Simple request.
			foreach(HintData o in _hints)
				if(o.type == type)
					return o;
			
			return null;
		}

		public int GetCoinsForPurchase(StoreItemType itemType)
		{
			// Coin pack sizes come from GlobalSettings rather than from this store; any other item
			// type gives 0.
			switch(itemType)
			{
				case StoreItemType.CoinsPackSmall:
					return Settings.GlobalSettings.Instance.SmallCoinsPack;
				case StoreItemType.CoinsPackMedium:
					return Settings.GlobalSettings.Instance.MediumCoinsPack;
				case StoreItemType.CoinsPackBig:
					return Settings.GlobalSettings.Instance.BigCoinsPack;
				default:
					return 0;
			}
		}

		public List<AchievementData> GetAllAchievements()
		{
			return _achievements;
		}

		public AchievementData GetAchievementWithID(int id)
		{
			for(int i = 0; i < _achievements.Count; i++)
				if(_achievements[i].id == id)
					return _achievements[i];
			
			return null;
		}

		public List<LeaderboardData> GetAllLeaderboards()
		{
			return _leaderboards;
		}

		public LeaderboardData GetLeaderboardWithID(int id)
		{
			for(int i = 0; i < _leaderboards.Count; i++)
				if(_leaderboards[i].id == id)
					return _leaderboards[i];
			
			return null;
		}

		public List<LanguageData> GetLanguages()
		{
			return _languages;
		}
		
		private bool IsLevelPackWithIdExists(int id)
		{
			// The existence checks reuse the linear lookups, so each checked Create costs one scan
			// of its list.
			return GetLevelPackWithId(id) != null;
		}
		
		private bool IsGameModeWithIdExists(int id)
		{
			return GetGameModeWithId(id) != null;
		}
		
		private bool IsHintWithIdExists(int id)
		{
			return GetHintWithId(id) != null;
		}


	}
}
