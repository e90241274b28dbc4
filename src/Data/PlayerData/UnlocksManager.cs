using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.GameData.Models;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.Data.PlayerData
{
	/// <summary>
	/// Unlocks the achievements whose conditions the player's progress meets, and the level packs
	/// the player's stars reach.
	/// </summary>
	public class UnlocksManager : SimpleSingleton<UnlocksManager>
	{
		// Playtime of the level completed last; none yet meets any time limit.
		float _lastPlaytime = float.MaxValue;

		public void CompleteLevel(float playtime)
		{
			_lastPlaytime = playtime;
		}

		public void CheckUnlocks()
		{
			foreach (AchievementData achievement in GameDataManager.Instance.GetAllAchievements())
			{
				if (IsConditionMet(achievement))
					PlayerDataManager.Instance.UnlockAchievementWithID(achievement.id);
			}
		}

		/// <summary>
		/// Unlocks each pack whose stars to unlock the total stars reach; a pack LockedPacksManager
		/// lists must also be past its date. Called by IsLevelPackUnlocked, so it never calls it.
		/// </summary>
		public void CheckLevelPacksUnlock()
		{
			int stars = PlayerDataManager.Instance.GetTotalStars();

			foreach (LevelPackData pack in GameDataManager.Instance.GetLevelPacks())
			{
				if (stars >= pack.starsToUnlock && !LockedPacksManager.Instance.IsLevelPackLocked(pack.id))
					PlayerDataManager.Instance.UnlockLevelPack(pack.id, false);
			}
		}

		bool IsConditionMet(AchievementData achievement)
		{
			switch (achievement.UnlockCondition)
			{
				case AchievementUnlockCondition.CompleteLevelPack:
					return PlayerDataManager.Instance.IsLevelPackWithIDCompletedInAnyGameMode(achievement.LevelpackID);
				case AchievementUnlockCondition.CompleteLevelInTime:
					return _lastPlaytime <= achievement.CompleteLevelInTime;
				case AchievementUnlockCondition.CompleteGame:
					return PlayerDataManager.Instance.IsGameCompleted();
				default:
					return false;
			}
		}
	}
}
