using System.Collections.Generic;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.GameData.Models;

namespace Tortavel.Kubiko.API
{
	/// <summary>
	/// Leaderboards and achievements. A pack's score goes to the leaderboard of that pack, the
	/// total score to the leaderboard with no pack (pack id 0).
	/// </summary>
	public class ScoreAPI : APIGroup
	{
		private List<IScoreWrapperInterface> _services = new List<IScoreWrapperInterface>();

		public ScoreAPI() : base(APIs.AppleGameCenter, APIs.GoogleGameServices)
		{
		}

		protected override void Use(APIs api)
		{
			if (api == APIs.AppleGameCenter)
				_services.Add(new GameCenterWrapper());
			else
				_services.Add(GoogleGameServicesWrapper.Instance);
		}

		public void SubmitScoreForLevelPack(int score, int levelPackID)
		{
			foreach (LeaderboardData leaderboard in GameDataManager.Instance.GetAllLeaderboards())
			{
				if (leaderboard.LevelpackID == levelPackID)
				{
					foreach (IScoreWrapperInterface service in _services)
						service.SubmitScore(score, leaderboard.id);
				}
			}
		}

		public void SubmitTotalScore(int score)
		{
			SubmitScoreForLevelPack(score, 0);
		}

		public void UnlockAchievement(int achievementID)
		{
			foreach (IScoreWrapperInterface service in _services)
				service.UnlockAchievement(achievementID);
		}

		public void RestoreAchievement(int achievementID)
		{
			foreach (IScoreWrapperInterface service in _services)
				service.RestoreAchievement(achievementID);
		}

		/// <summary>
		/// True while any chosen service is signed in.
		/// </summary>
		public bool LoggedIn
		{
			get { return _services.Exists(s => s.LoggedIn); }
		}
	}
}
