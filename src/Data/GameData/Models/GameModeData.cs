/*
 * Holds one game mode's tuning numbers and turns a finished level's playtime, hint use and
 * rotations into score, stars and coins. Each conversion first divides the playtime by a
 * difficulty modifier of at least 1 and floors the result to whole seconds. Higher difficulty
 * values can therefore count the same play as fewer seconds.
 */
using UnityEngine;

namespace Tortavel.Kubiko.Data.GameData.Models
{
	public class GameModeData : BaseModelData
	{
		private string _name;
		private bool _isDefault;
		private int _startScore;
		private int _scorePerSecond;
		private int _secondsForThreeStars;
		private int _secondsForTwoStars;
		private int _secondsForOneStar;
		private int _scoreForHintUse;
		private float _scoreDifficultyModifier;
		private float _starsDifficultyModifier;
		private int _startCoins;
		private float _coinsPerSecond;
		private float _coinsPerHintUse;
		private int _scoreForRotation;
		
		public GameModeData(int id, bool enabled, string name, bool isDefault, int startScore, int scorePerSecond, int secondsForThreeStars, int secondsForTwoStars, int secondsForOneStar, int scoreForHintUse, int startCoins, float coinsPerSecond, float coinsPerHintUse, float scoreDifficultyModifier, float starsDifficultyModifier, int scoreForRotation) : base(id, enabled)
		{
			_name = name;
			_isDefault = isDefault;
			_startScore = startScore;
			_scorePerSecond = scorePerSecond;
			_secondsForThreeStars = secondsForThreeStars;
			_secondsForTwoStars = secondsForTwoStars;
			_secondsForOneStar = secondsForOneStar;
			_scoreForHintUse = scoreForHintUse;
			_scoreDifficultyModifier = scoreDifficultyModifier;
			_starsDifficultyModifier = starsDifficultyModifier;
			_startCoins = startCoins;
			_coinsPerSecond = coinsPerSecond;
			_coinsPerHintUse = coinsPerHintUse;
			_scoreForRotation = scoreForRotation;
		}
		
		/// <summary>
		/// Example: a score modifier of 0.5 and difficulty 4 give a mod of 2, so 91 s counts as 45.
		/// With a start of 1000, 10 per second, two hints at 50 and five rotations at 10, the score
		/// is 1000 - 450 - 100 - 50 = 400.
		/// </summary>
		public int ConvertTimeToScore(float playtime, int hintsUsed,int rotations, int difficulty)
		{
			float mod = GetDifficultyModifier(difficulty, _scoreDifficultyModifier);
			int secondsPlayed = Mathf.FloorToInt(playtime/mod);

			int score = _startScore - (secondsPlayed*_scorePerSecond) - (hintsUsed*_scoreForHintUse) - (rotations*_scoreForRotation);

			// The upper clamp only matters if a per-unit cost is negative.
			if(score > _startScore) score = _startScore;
			if(score < 0) score = 0;

			// This floor is applied after the zero clamp, so the returned score is never below
			// 100.
			if(score < 100)
				score = 100;

			return score;
		}
		
		/// <summary>
		/// Hints and rotations are passed in but do not affect the star count; only the scaled
		/// seconds do.
		/// </summary>
		public int ConvertTimeToStars(float playtime, int hintsUsed, int rotations, int difficulty)
		{
			float mod = GetDifficultyModifier(difficulty, _starsDifficultyModifier);
			int secondsPlayed = Mathf.FloorToInt(playtime/mod);

			int stars = 0;
			// Thresholds are tried from three stars down and the first one met wins. Example:
			// limits of 30, 60 and 90 with 45 scaled seconds give 2 stars.
			if(secondsPlayed <= _secondsForThreeStars) {
				stars =  3;
			} else if(secondsPlayed <= _secondsForTwoStars) {
				stars =  2;
			} else if(secondsPlayed <= _secondsForOneStar) {
				stars =  1;
			} else {
				stars =  0;
			}

			return stars;
		}

		public int ConvertTimeToCoins(float playtime, int hintsUsed, int rotations, int difficulty)
		{
			// Scales time with the score modifier rather than the stars one, and ignores
			// rotations.
			float mod = GetDifficultyModifier(difficulty, _scoreDifficultyModifier);
			int secondsPlayed = Mathf.FloorToInt(playtime/mod);

			// Each cost is rounded up on its own. Example: a start of 20 and 0.1 per second over
			// 45 s costs ceil(4.5) = 5, two hints at 1.5 cost 3, leaving 12.
			int coins = _startCoins - Mathf.CeilToInt(secondsPlayed*_coinsPerSecond) - Mathf.CeilToInt(hintsUsed*_coinsPerHintUse);

			if(coins > _startCoins) coins = _startCoins;
			if(coins < 0) coins = 0;

			return coins;
		}

		private float GetDifficultyModifier(int difficulty, float mod)
		{
			// Multiplies the mode's modifier by the difficulty and raises anything under 1 to 1,
			// so a zero or negative difficulty leaves playtime unscaled.
			float m = mod * difficulty;
			if(m < 1) m = 1;

			return m;
		}

		public string name{get{ return _name;}}
		public bool isDefault{get{ return _isDefault;}}
	}
}
