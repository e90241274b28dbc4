namespace Tortavel.Kubiko.API {
	using UnityEngine;
	using Tortavel.Kubiko.Settings;
	using Tortavel.Kubiko.UserInterface.Popups;
	using Tortavel.Kubiko.Data.GameData;
	using Tortavel.Kubiko.Data.GameData.Models;
	using Tortavel.Kubiko.Data.PlayerData;
	using Tortavel.Kubiko.Localisation;
	using Tortavel.ToolKit;
	
	/// <summary>
	/// Game center wrapper.
	/// </summary>
	public class GameCenterWrapper : APIWrapper<GameCenterWrapper>, IScoreWrapperInterface {

		/// <summary>
		/// Every call here does nothing. Because Enabled is always false, LoggedIn is always false.
		/// </summary>
		public GameCenterWrapper() {

		}
		protected override void Setup() {
		// blank but don't remove
		}
		public void RequestAuthorisation() {
		// blank but don't remove
		}
		public void Login() {
		// blank but don't remove
		}
		public void UnlockAchievement(int achievementID) {
		// blank but don't remove
		}
		public void RestoreAchievement(int achievementID) {
		// blank but don't remove
		}
		public void SubmitScore(int score, int leaderboardID) {
		// blank but don't remove
		}
		public void DisplayAchievementsList() {
		// blank but don't remove
		}
		public void DisplayLeaderboardsList() {
		// blank but don't remove
		}
		public void DisplayDefaultView() {
		// blank but don't remove
		}
		/// <summary>
		/// Always reports true, even though nothing is ever logged in.
		/// </summary>
		public bool HasNotifications {
			get {
				return true;
			}
		}
		public bool LoggedIn {
			get {
				return Enabled;
			}
		}
		private bool Enabled {
			get {
				return false;
			}
		}

		/// <summary>
		/// Gets the achivement ID.
		/// </summary>
		/// <returns>
		/// The achivement ID.
		/// </returns>
		/// <param name='achievementID'>
		/// Achievement ID.
		/// </param>
		private string GetAchivementID(int achievementID) {
			// Returns null when no achievement has this ID, and the same for leaderboards below.
			AchievementData achievement = GameDataManager.Instance.GetAchievementWithID(achievementID);
			if (achievement != null) {
				return achievement.GameCenterIosID;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Gets the leaderboard ID.
		/// </summary>
		/// <returns>
		/// The leaderboard ID.
		/// </returns>
		/// <param name='leaderboardID'>
		/// Leaderboard ID.
		/// </param>
		private string GetLeaderboardID(int leaderboardID) {
			LeaderboardData leaderboard = GameDataManager.Instance.GetLeaderboardWithID(leaderboardID);
			if (leaderboard != null) {
				return leaderboard.GameCenterIosID;
			} else {
				return null;
			}
		}

		/// <summary>
		/// Creates the event listeners.
		/// </summary>
		protected override void CreateEventListeners() {

		}
		
		/// <summary>
		/// Removes the event listeners.
		/// </summary>
		protected override void RemoveEventListeners() {

		}

		/// <summary>
		/// Ons the game center use confirm.
		/// </summary>
		private void OnGameCenterUseConfirm() {
			// Login is empty, so confirming has no effect.
			Login();
		}
	}
}
