/*
 * Drives the ScenesManager singleton and fresh instances through scene changes, checking the scene
 * names recorded in Application.LoadedLevels and whether the save file exists. The tests cover
 * whether a scene change saves first, how going back retraces history, which level pack and level
 * index are selected, routing through the tutorial, and that a background load of the next scene
 * starts only once.
 */
using System.IO;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.Helpers.ScenesManager;
using Tortavel.Kubiko.Settings;
using UnityEngine;
using Xunit;

public class SceneNavigationTests : TestHost
{
	static bool Saved()
	{
		// The save file sits at persistentDataPath joined with the configured SaveGameFilename.
		return File.Exists(Path.Combine(Application.persistentDataPath, GlobalSettings.Instance.SaveGameFilename));
	}

	[Fact]
	public void ShowsASceneSavingFirstAndGoesBack()
	{
		ScenesManager scenes = ScenesManager.Instance;

		// Passing false skips saving, so no file exists yet; the default call on the next line
		// saves before loading.
		scenes.ShowScene(ScenesManager.LEVEL_SELECTION_SCENE, false);
		Assert.False(Saved());
		scenes.ShowScene(ScenesManager.GAMEPLAY_SCENE);
		Assert.True(Saved());
		scenes.ShowPreviousScene();
		// A new instance has no history of its own, and going back from it loads Home.
		new ScenesManager().ShowPreviousScene();

		Assert.Equal(new[] { "LevelSelection", "Main", "LevelSelection", "Home" }, Application.LoadedLevels);
	}

	[Fact]
	public void OpensLevelSelectionForAPackOrTheFirstPack()
	{
		ScenesManager.Instance.ShowLevelSelectionScene(2);
		Assert.Equal(2, ScenesManager.Instance.GetLevelpackData().GetLevelpackID());
		Assert.True(ScenesManager.Instance.GetLevelpackData().ShowOnHomeScreen);

		ScenesManager scenes = new ScenesManager();
		// With no argument pack 1 is chosen and ShowOnHomeScreen is false, unlike the explicit
		// pack 2 above.
		scenes.ShowLevelSelectionScene();
		Assert.Equal(1, scenes.GetLevelpackData().GetLevelpackID());
		Assert.False(scenes.GetLevelpackData().ShowOnHomeScreen);

		Assert.Equal(new[] { "Home", "LevelSelection" }, Application.LoadedLevels);
	}

	[Fact]
	public void StartsALevelAfterTheTutorialTheFirstTime()
	{
		ScenesManager scenes = ScenesManager.Instance;

		scenes.ShowGameplayScene(2, 1);
		// The first gameplay request loads Tutorial rather than Main, and afterwards tutorial 90
		// reads as completed.
		Assert.True(PlayerDataManager.Instance.IsTutorialCompleted(90));
		Assert.Equal(1, scenes.GetLevelpackData().GetLevelIndex());
		scenes.ShowNextSceneAfterTutorial();
		scenes.ShowGameplayScene(3);
		Assert.Equal(3, scenes.GetLevelpackData().GetLevelpackID());
		// A fresh instance has no level set up, and after the tutorial it loads Home.
		new ScenesManager().ShowNextSceneAfterTutorial();

		Assert.Equal(new[] { "Tutorial", "Main", "Main", "Home" }, Application.LoadedLevels);
	}

	[Fact]
	public void LoadsTheNextSceneInTheBackgroundOnce()
	{
		ScenesManager scenes = ScenesManager.Instance;
		scenes.ShowScene(ScenesManager.MAIN_MENU_SCENE, false);

		AsyncOperation load = scenes.LoadNextScene();
		// The load is held back from activating; a second call returns null and logs that no next
		// scene is set.
		Assert.False(load.allowSceneActivation);
		Assert.Null(scenes.LoadNextScene());
		Assert.Contains(Debug.Messages, m => m.Contains("No next scene is set!"));

		Assert.Equal(new[] { "Home" }, Application.LoadedLevels);
	}
}
