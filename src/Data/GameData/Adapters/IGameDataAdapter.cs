namespace Tortavel.Kubiko.Data.GameData.Adapters
{
	/// <summary>
	/// Reads the game catalogue from one kind of source.
	/// </summary>
	public interface IGameDataAdapter
	{
		GameData LoadGameData();
	}
}
