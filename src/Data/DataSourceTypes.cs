namespace Tortavel.Kubiko.Data
{
	/// <summary>
	/// Where the game catalogue is read from.
	/// </summary>
	public enum GameDataSourceType
	{
		SQLite
	}

	/// <summary>
	/// Where the player's progress is saved.
	/// </summary>
	public enum PlayerDataSourceType
	{
		SerializedFile
	}
}
