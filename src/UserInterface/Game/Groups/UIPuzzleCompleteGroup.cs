using UnityEngine;
using Tortavel.ToolKit.UserInterface;

namespace Tortavel.Kubiko.UserInterface.Game.Groups {
	/// <summary>
	/// The completed puzzle's result: earned stars lit (unearned at alpha 0.2), score, time as
	/// m:ss, rotations and the level's name.
	/// </summary>
	public class UIPuzzleCompleteGroup : UIElementsGroup {
		[SerializeField] UISprite[] _stars;
		[SerializeField] UILabel _scoreLabel;
		[SerializeField] UILabel _timeLabel;
		[SerializeField] UILabel _rotationsLabel;
		[SerializeField] UILabel _levelNameLabel;

		public float Show(int stars, int score, int seconds, int rotations, string levelName) {
			for(int i = 0; i < _stars.Length; i++) {
				_stars[i].alpha = i < stars ? 1f : 0.2f;
			}
			_scoreLabel.text = score.ToString();
			_timeLabel.text = string.Format("{0}:{1:00}", seconds / 60, seconds % 60);
			_rotationsLabel.text = rotations.ToString();
			_levelNameLabel.text = levelName;
			return Show();
		}
	}
}
