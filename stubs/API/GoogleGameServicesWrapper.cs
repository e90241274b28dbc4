// Stands in for Google Play Games services of the Google Play build: it starts signed out and is
// signed in or out only by the host (SignedIn; no accounts), keeps the scores and achievements
// submitted to it, and its cloud save keeps the last uploaded player data and hands back a copy of
// it. FinishSync is the host's call for the cloud having synced.
using System;
using System.Collections.Generic;
using Tortavel.Kubiko.Data.PlayerData;

namespace Tortavel.Kubiko.API
{
	public class GoogleGameServicesWrapper : APIWrapper<GoogleGameServicesWrapper>, IScoreWrapperInterface
	{
		public event Action CloudSyncFinished;

		/// <summary>
		/// The last score submitted to each leaderboard id.
		/// </summary>
		public Dictionary<int, int> Scores;
		public List<int> Achievements;

		/// <summary>
		/// For a host: whether the player is signed in.
		/// </summary>
		public bool SignedIn;

		private byte[] _cloudData;

		protected override void Setup()
		{
			Scores = new Dictionary<int, int>();
			Achievements = new List<int>();
		}

		public void UnlockAchievement(int achievementID)
		{
			if (!Achievements.Contains(achievementID))
				Achievements.Add(achievementID);
		}

		public void RestoreAchievement(int achievementID)
		{
			UnlockAchievement(achievementID);
		}

		public void SubmitScore(int score, int leaderboardID)
		{
			Scores[leaderboardID] = score;
		}

		public bool LoggedIn
		{
			get { return SignedIn; }
		}

		public void SaveToCloud(PlayerData data)
		{
			_cloudData = Serialization.UnitySerializer.Serialize(data);
		}

		/// <summary>
		/// A copy of the last uploaded data, or null when nothing was uploaded.
		/// </summary>
		public PlayerData LoadFromCloud()
		{
			return _cloudData == null ? null : Serialization.UnitySerializer.Deserialize<PlayerData>(_cloudData);
		}

		/// <summary>
		/// Host call: the cloud has synced.
		/// </summary>
		public void FinishSync()
		{
			if (CloudSyncFinished != null)
				CloudSyncFinished();
		}

		protected override void CreateEventListeners()
		{
		}

		protected override void RemoveEventListeners()
		{
		}
	}
}
