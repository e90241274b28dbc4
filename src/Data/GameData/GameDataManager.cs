using System.Collections.Generic;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Data.GameData.Models;

namespace Tortavel.Kubiko.Data.GameData
{
	/// <summary>
	/// Lazily created singleton that loads the catalogue once through GameDataReader and answers
	/// the game's look-ups, handing on to GameData where it has the method.
	/// </summary>
	public class GameDataManager
	{
		static GameDataManager instance;

		GameData _data;

		public static GameDataManager Instance {
			get {
				if(instance == null) {
					instance = new GameDataManager();
				}
				return instance;
			}
		}

		public GameDataManager() {
			_data = new GameDataReader().Load();
		}

		public List<LevelPackData> GetLevelPacks() {
			return _data.GetLevelPacks();
		}

		/// <summary>
		/// The id of the first pack in catalogue order.
		/// </summary>
		public int GetFirstLevelPack() {
			return _data.GetLevelPacks()[0].id;
		}

		/// <summary>
		/// The pack holding the level, or null when no pack holds it.
		/// </summary>
		public LevelPackData GetLevelPackForLevel(int levelID) {
			foreach(LevelPackData o in _data.GetLevelPacks())
				if(o.ContainsLevel(levelID))
					return o;

			return null;
		}

		public List<int> GetIDsOfAllLevelsInLevelPackWithID(int levelPackID) {
			return _data.GetIDsOfAllLevelsInLevelPackWithID(levelPackID);
		}

		public int GetNumberOfLevelsInLevelPack(int levelPackID) {
			return _data.GetNumberOfLevelsInLevelPack(levelPackID);
		}

		/// <summary>
		/// The game mode a completion is scored with: the mode with this id, or the default mode
		/// when no mode has it (0 means any mode).
		/// </summary>
		public GameModeData GetGameModeWithID(int gameModeID) {
			GameModeData o = _data.GetGameModeWithId(gameModeID);

			if(o == null)
				o = _data.GetGameModeWithId(_data.GetDefaultGameModeID());

			return o;
		}

		public int GetCoinsForPurchase(StoreItemType itemType) {
			return _data.GetCoinsForPurchase(itemType);
		}

		public List<AchievementData> GetAllAchievements() {
			return _data.GetAllAchievements();
		}

		public AchievementData GetAchievementWithID(int id) {
			return _data.GetAchievementWithID(id);
		}

		public List<LeaderboardData> GetAllLeaderboards() {
			return _data.GetAllLeaderboards();
		}

		public LeaderboardData GetLeaderboardWithID(int id) {
			return _data.GetLeaderboardWithID(id);
		}
	}
}
