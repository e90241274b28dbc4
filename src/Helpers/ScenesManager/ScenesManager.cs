/*
 * Lazily created singleton that switches Unity scenes by name and remembers the current, previous
 * and pending scene. Each synchronous switch may save player data, records the previous scene,
 * unloads unused assets and then loads the target. LoadNextScene instead starts an async load of
 * the pending scene with activation held back. Gameplay requests store a LevelPackData for the
 * next scene to read, and may first detour through the tutorial scene, after which
 * ShowNextSceneAfterTutorial resumes.
 */
using UnityEngine;

using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.Data;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Helpers.ScenesManager.Data;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.Helpers.ScenesManager
{
	public class ScenesManager
	{
        public const string MAIN_MENU_SCENE             = "Home";
        public const string LEVEL_SELECTION_SCENE       = "LevelSelection";
        public const string GAMEPLAY_SCENE              = "Main";
        public const string TUTORIAL_SCENE              = "Tutorial";

		/// <summary>
		/// Starts as the home scene, so the first ShowScene records Home as the previous scene.
		/// </summary>
		private string _currentScene = MAIN_MENU_SCENE;
		/// <summary>
		/// Set by every ShowScene and cleared once LoadNextScene uses it.
		/// </summary>
		private string _nextScene = null;
		private string _previousScene = null;

        private string _nextSceneAfterTutorial;

        private LevelPackData _levelpackData;

        /****************************************************************
		 * Constructors
		 ****************************************************************/
		static private ScenesManager instance;

		/****************************************************************
		 * Publics
		 ****************************************************************/
		public void ShowScene(string sceneName, bool save = true)
		{
			// Saving happens before the scene changes. Bootup passes false for the very first
			// switch.
			if (save)
				PlayerDataManager.Instance.Save();

			_previousScene = _currentScene;
			// Both fields are set so that a later LoadNextScene can start an async load of this
			// same scene.
			_currentScene = _nextScene = sceneName;

			Resources.UnloadUnusedAssets();
			Application.LoadLevel(_nextScene);
		}

		public void ShowPreviousScene()
		{
			if (_previousScene != null)
			{
				// Going back is itself a switch, so the scene just left becomes the previous one.
				// Two calls in a row bounce between the same two scenes.
				ShowScene(_previousScene);
			}
			else
			{
				ZedLogger.Log("No previous scene is set, switching to main screen instead.", LoggerContext.General);
				ShowMainMenuScene(true);
			}
		}

		public void ShowMainMenuScene(bool saveProgress = true)
		{
			ShowScene(MAIN_MENU_SCENE, saveProgress);
		}

		public void ShowLevelSelectionScene(int levelPackID)
		{
            // This overload marks the pack for the home screen and opens the home scene, not
            // LEVEL_SELECTION_SCENE.
            FillLevelpackData(levelPackID, 0, true);
			ShowScene(MAIN_MENU_SCENE);
		}

        public void ShowLevelSelectionScene()
        {
            // If no pack was chosen yet, this call fills in the first pack from GameDataManager
            // with level index 0.
            if (GetLevelpackData() != null)
            {
                ShowScene(LEVEL_SELECTION_SCENE);
            }
            else
            {
                ZedLogger.LogError("Trying to show level selection scene, but level pack data is empty.", LoggerContext.General);
            }
        }

		public void ShowGameplayScene(int levelPackID, int levelIndex = 0)
		{
            FillLevelpackData(levelPackID, levelIndex);

            // When the general tutorial is due, the tutorial scene is shown first and gameplay is
            // stored as the scene to resume afterwards.
            if (TutorialManager.Instance.DisplayGeneralTutorial())
            {
                ShowTutorialScene(GAMEPLAY_SCENE);
            }
            else
            {
                ShowScene(GAMEPLAY_SCENE);
            }
		}

        public void ShowNextSceneAfterTutorial()
        {
            if (_nextSceneAfterTutorial == GAMEPLAY_SCENE)
            {
                ShowScene(GAMEPLAY_SCENE);
            }
            else if (_nextSceneAfterTutorial == LEVEL_SELECTION_SCENE)
            {
                // Level selection after the tutorial goes through the pack-id overload, which
                // opens the home scene with pack 9997 marked for the home screen.
                ShowLevelSelectionScene(9997);
            }
            else
            {
                // Default
                ShowMainMenuScene();
            }
        }

        public void ShowTutorialScene(string nextSceneAfterTutorial)
        {
            _nextSceneAfterTutorial = nextSceneAfterTutorial;

            // The tutorial is marked completed as soon as it is shown, before the player finishes
            // it.
            PlayerDataManager.Instance.MarkTutorialAsCompleted(TutorialManager.GENERAL_TUTORIAL);

            ShowScene(TUTORIAL_SCENE);
        }

        /****************************************************************
		 * Data
		 ****************************************************************/
        public LevelPackData GetLevelpackData()
        {
            if (_levelpackData == null)
            {
                FillLevelpackData(GameDataManager.Instance.GetFirstLevelPack());
            }

            return _levelpackData;
        }

        private void FillLevelpackData(int levelPackID, int levelIndex = 0, bool showOnHomeScreen = false)
        {
            if (_levelpackData != null)
            {
                _levelpackData = null;
            }

            _levelpackData = new LevelPackData(levelPackID, levelIndex, showOnHomeScreen);
        }

		/****************************************************************
		 * Asynchronous loading
		 ****************************************************************/
		public AsyncOperation LoadScene(string sceneName)
		{
			AsyncOperation async = Application.LoadLevelAsync(sceneName);
			// Activation is held back, so the loaded scene replaces the current one only after the
			// caller sets allowSceneActivation to true.
			async.allowSceneActivation = false;
			return (async);
		}

		public AsyncOperation LoadNextScene()
		{
			if (_nextScene != null)
			{
				AsyncOperation async = LoadScene(_nextScene);
				// The pending name is cleared, so a second call without a new ShowScene logs a
				// warning and returns null.
				_nextScene = null;

				return (async);
			}

			ZedLogger.LogWarning("No next scene is set!", LoggerContext.General);
            return null;
		}

		/****************************************************************
		 * Properties
		 ****************************************************************/
		public static ScenesManager Instance
		{
			get 
			{
				// Created on first access and held in a static field, not by a scene object, so it
				// lives across scene loads.
				if (instance == null)
				{
					instance = new ScenesManager();
				}

				return instance;
			}
		}
	}
}
