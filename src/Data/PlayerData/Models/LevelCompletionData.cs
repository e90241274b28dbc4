using System.Collections.Generic;
using UnityEngine;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.GameData.Models;

namespace Tortavel.Kubiko.Data.PlayerData.Models
{
	/// <summary>
	/// One completion of a level, scored by its game mode when it is made.
	/// </summary>
	[SerializeAll]
	public class LevelCompletionData : ISyncModelInterface<LevelCompletionData>
	{
		string _uuid;
		int _gameModeID;
		int _stars;
		int _score;
		double _completionTime;

		public LevelCompletionData()
		{
		}

		public LevelCompletionData(int gameModeID, float playtime, List<int> hintsUsed, int rotations, int difficulty, bool completedInEndlessMode)
		{
			_uuid = System.Guid.NewGuid().ToString();
			_gameModeID = gameModeID;
			_completionTime = playtime;

			GameModeData gameMode = GameDataManager.Instance.GetGameModeWithID(gameModeID);
			_score = gameMode.ConvertTimeToScore(playtime, hintsUsed.Count, rotations, difficulty);
			_stars = gameMode.ConvertTimeToStars(playtime, hintsUsed.Count, rotations, difficulty);
		}

		/// <summary>
		/// A completion never changes once made, so records with the same UUID are already equal.
		/// </summary>
		public void Merge(LevelCompletionData data)
		{
		}

		public string UUID { get { return _uuid; } }
		public int gameModeID { get { return _gameModeID; } }
		public int stars { get { return _stars; } }
		public int score { get { return _score; } }
		public double completionTime { get { return _completionTime; } }
	}
}
