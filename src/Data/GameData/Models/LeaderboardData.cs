namespace Tortavel.Kubiko.Data.GameData.Models
{
	/// <summary>
	/// Leaderboard of one level pack, or of the total score when the pack id is 0, with its
	/// per-platform IDs stored as passed.
	/// </summary>
	public class LeaderboardData : OrderedModelData
	{
		private string _title;
		private string _iosGamecenterID;
		private string _macGamecenterID;
		private string _googleplayGameserviceID;
		private int _levelpackID;

		public LeaderboardData(int id, bool enabled, int position, string title, string iosGamecenterID, string macGamecenterID, string googleplayGameserviceID, int levelpackID) : base(id, enabled, position)
		{
			_title = title;
			_iosGamecenterID = iosGamecenterID;
			_macGamecenterID = macGamecenterID;
			_googleplayGameserviceID = googleplayGameserviceID;
			_levelpackID = levelpackID;
		}

		public int LevelpackID{ get { return _levelpackID; }}
		public string GameCenterIosID{ get { return _iosGamecenterID; }}
		public string GameCenterMacID{ get { return _macGamecenterID; }}
		public string GooglePlayGameServiceID{ get { return _googleplayGameserviceID; }}
	}
}
