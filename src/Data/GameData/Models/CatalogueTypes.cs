namespace Tortavel.Kubiko.Data.GameData.Models
{
	public enum HintType
	{
		Simple
	}

	/// <summary>
	/// Spelled as the game database stores the conditions; any other text becomes None.
	/// </summary>
	public enum AchievementUnlockCondition
	{
		None,
		CompleteLevelPack,
		CompleteLevelInTime,
		CompleteGame
	}
}
