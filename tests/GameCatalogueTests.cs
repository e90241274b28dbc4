/*
 * Checks the game catalogue: the shipped data read by GameDataReader (three packs of three levels
 * each), how GameData refuses duplicate ids and levels of unknown packs, lookups through
 * GameDataManager, and how a game mode turns a completion's time, hints, rotations and difficulty
 * into score, stars and coins.
 */
using System;
using System.Linq;
using Tortavel.Kubiko;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.GameData.Models;
using Tortavel.Kubiko.Settings;
using UnityEngine;
using Xunit;

public class GameCatalogueTests : TestHost
{
	[Fact]
	public void LoadsTheShippedCatalogue()
	{
		GameData data = new GameDataReader().Load();

		Assert.Equal(new[] { 1, 2, 3 }, data.GetLevelPacks().Select(p => p.id));
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, data.GetIDsOfAllLevels());
		// Index 1 of the list is pack 2, which needs 6 stars to unlock.
		Assert.Equal(6, data.GetLevelPacks()[1].starsToUnlock);
		Assert.Equal("background_2", data.GetBackgroundForLevelPack(2));
		Assert.True(data.GetGameModeWithId(data.GetDefaultGameModeID()).isDefault);
		Assert.Equal(GlobalSettings.Instance.HintPrice, data.GetHintWithType(HintType.Simple).price);
		// Every achievement condition except the enum's first value, in enum order.
		Assert.Equal(Enum.GetValues<AchievementUnlockCondition>().Skip(1), data.GetAllAchievements().Select(a => a.UnlockCondition));
		// The leaderboards come in this order, and the last one has LevelpackID 0.
		Assert.Equal(new[] { 1, 2, 3, 0 }, data.GetAllLeaderboards().Select(l => l.LevelpackID));
		Assert.Equal(Enum.GetNames<LanguageCode>(), data.GetLanguages().Select(l => l.code));
	}

	[Fact]
	public void RefusesDuplicateIdsAndLevelsOfUnknownPacks()
	{
		GameData data = new GameData();

		Assert.True(data.CreateLevelPack(1, 1, true, "a", "b", "c", 0, Color.white, ""));
		// The duplicate id 1 is refused even with other values, and the first pack stays the only
		// one.
		Assert.False(data.CreateLevelPack(1, 2, true, "d", "e", "f", 3, Color.black, ""));
		Assert.True(CreateLevel(data, 5, 1));
		Assert.False(CreateLevel(data, 5, 1));
		// Refused because this fresh GameData has no pack 2.
		Assert.False(CreateLevel(data, 6, 2));
		Assert.True(data.CreateGameMode(1, true, "a", true, 1000, 5, 60, 120, 240, 100, 10, 0.1f, 5, 0.5f, 0.5f, 10));
		Assert.False(data.CreateGameMode(1, true, "b", false, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1));
		Assert.True(data.CreateHint(1, true, "simple", 10));
		Assert.False(data.CreateHint(1, true, "simple", 20));

		Assert.Equal(1, data.GetNumberOfLevelPacks());
		Assert.Equal(new[] { 5 }, data.GetIDsOfAllLevels());
		// The refused second hint leaves the first one's price of 10 in place.
		Assert.Equal(10, data.GetHintWithType(HintType.Simple).price);
	}

	[Fact]
	public void AnswersCatalogueLookUps()
	{
		GameDataManager catalogue = GameDataManager.Instance;

		Assert.Equal(1, catalogue.GetFirstLevelPack());
		Assert.Equal(new[] { 4, 5, 6 }, catalogue.GetIDsOfAllLevelsInLevelPackWithID(2));
		Assert.Empty(catalogue.GetIDsOfAllLevelsInLevelPackWithID(7));
		Assert.Equal(3, catalogue.GetNumberOfLevelsInLevelPack(3));
		Assert.Equal(0, catalogue.GetNumberOfLevelsInLevelPack(7));
		Assert.Equal(2, catalogue.GetLevelPackForLevel(5).id);
		Assert.Null(catalogue.GetLevelPackForLevel(99));
		// An id of 0 yields game mode 1.
		Assert.Equal(1, catalogue.GetGameModeWithID(0).id);
		Assert.Equal("achievement.2", catalogue.GetAchievementWithID(2).GameCenterIosID);
		Assert.Equal("lb_4", catalogue.GetLeaderboardWithID(4).GooglePlayGameServiceID);
		// Each coin pack gives its coins and remove-ads gives none.
		Assert.Equal(new[] { 300, 1000, 10000, 0 }, new[] { StoreItemType.CoinsPackSmall, StoreItemType.CoinsPackMedium, StoreItemType.CoinsPackBig, StoreItemType.RemoveAds }.Select(catalogue.GetCoinsForPurchase));

		GameData data = new GameDataReader().Load();
		Assert.Equal(new[] { 1, 4, 7 }, data.GetIDsOfFirstLevelsInAllLevelPacks());
		Assert.Equal(5, data.GetLevelWithIndexFromLevelPack(1, 2).id);
		Assert.Equal(1, data.GetNextLevelIndexForLevelPack(0, 1));
		// After the last index (2) of pack 1 there is no next level, so -1 is returned, just as
		// for the unknown pack 7.
		Assert.Equal(-1, data.GetNextLevelIndexForLevelPack(2, 1));
		Assert.Equal(-1, data.GetNextLevelIndexForLevelPack(0, 7));
		Assert.Equal(4, data.GetLevelPositionInGlobalLevelsList(5));
		// Level 5 is at zero-based position 4 in the ids 1 to 9. The unknown id 99 gets 9, the
		// number of levels.
		Assert.Equal(9, data.GetLevelPositionInGlobalLevelsList(99));
	}

	[Fact]
	public void ScoresACompletionFromPlaytimeHintsRotationsAndDifficulty()
	{
		GameModeData mode = GameDataManager.Instance.GetGameModeWithID(1);

		// At difficulty 4 the modifier 0.5 halves the clock: 61 s count as 30 s.
		Assert.Equal(850, mode.ConvertTimeToScore(61f, 0, 0, 4));
		// One hint and two rotations cost 120 points against the 850 above.
		Assert.Equal(730, mode.ConvertTimeToScore(61f, 1, 2, 4));
		Assert.Equal(1000, mode.ConvertTimeToScore(0f, 0, 0, 0));
		// Ten minutes at difficulty 1 still scores 100.
		Assert.Equal(100, mode.ConvertTimeToScore(600f, 0, 0, 1));
		// The star bands end at 60, 120 and 240 s, and 241 s earns none.
		Assert.Equal(new[] { 3, 2, 1, 0 }, new[] { 60f, 120f, 240f, 241f }.Select(t => mode.ConvertTimeToStars(t, 0, 0, 1)));
		// At difficulty 4 the clock is halved as above, so 121 s counts as 60 s and earns three
		// stars.
		Assert.Equal(3, mode.ConvertTimeToStars(121f, 0, 0, 4));
		Assert.Equal(7, mode.ConvertTimeToCoins(25f, 0, 0, 1));
		// One hint and five rotations bring the 7 coins for 25 s down to 2.
		Assert.Equal(2, mode.ConvertTimeToCoins(25f, 1, 5, 1));
		Assert.Equal(0, mode.ConvertTimeToCoins(500f, 0, 0, 1));
	}

	static bool CreateLevel(GameData data, int id, int levelPackID)
	{
		// Only the id and pack vary; every other level field is fixed, so the result reflects only
		// the id and pack checks.
		return data.CreateLevelInLevelPack(id, 1, true, levelPackID, "f", "n", "vox", "", "", "", 1, 1, 1, 10, 5, 1, "", 2, 12, false, 1, 10, 2.8f, "b", 30);
	}
}
