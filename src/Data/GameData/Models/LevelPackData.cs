using System.Collections.Generic;
using UnityEngine;

namespace Tortavel.Kubiko.Data.GameData.Models
{
	/// <summary>
	/// A level pack of the catalogue: its levels in the order they were added, its background and
	/// the stars the player needs to unlock it.
	/// </summary>
	public class LevelPackData : OrderedModelData
	{
		private string _background;
		private int _starsToUnlock;
		private List<LevelData> _levels;

		public LevelPackData(int id, int position, bool enabled, string name, string background, string icon, int starsToUnlock, Color color, string decals) : base(id, enabled, position)
		{
			_background = background;
			_starsToUnlock = starsToUnlock;
			_levels = new List<LevelData>();
		}

		/// <summary>
		/// Returns false, adding nothing, when the pack already holds a level with this id.
		/// </summary>
		public bool AddLevel(LevelData level)
		{
			if(ContainsLevel(level.id))
				return false;

			_levels.Add(level);
			return true;
		}

		public List<LevelData> GetLevels()
		{
			return _levels;
		}

		public int GetNumberOfLevels()
		{
			return _levels.Count;
		}

		public LevelData GetLevelWithIndex(int index)
		{
			return _levels[index];
		}

		/// <summary>
		/// The index after levelIndex, or -1 when levelIndex is the pack's last level.
		/// </summary>
		public int GetNextIndex(int levelIndex)
		{
			if(levelIndex + 1 < _levels.Count)
				return levelIndex + 1;

			return -1;
		}

		public bool ContainsLevel(int levelID)
		{
			return GetLevelPosition(levelID) >= 0;
		}

		/// <summary>
		/// The level's index within this pack, or -1 when the pack does not hold it.
		/// </summary>
		public int GetLevelPosition(int levelID)
		{
			return _levels.FindIndex(l => l.id == levelID);
		}

		public string background{ get { return _background; }}
		public int starsToUnlock{ get { return _starsToUnlock; }}
	}
}
