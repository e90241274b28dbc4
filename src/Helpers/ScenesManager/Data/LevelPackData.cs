/*
 * Carries the level pack id, the level index within that pack and a home-screen flag. The values
 * are fixed at construction, and the scene manager builds one before a scene change so the next
 * scene can read where to start.
 */
using UnityEngine;

namespace Tortavel.Kubiko.Helpers.ScenesManager.Data
{
    public class LevelPackData
    {
        private int _levelpackID;
        private int _levelIndex;
        private bool _showOnHomeScreen;

        public LevelPackData(int levelpackID, int levelIndex = 0, bool showOnHomeScreen = false)
        {
            _levelpackID = levelpackID;
            _levelIndex = levelIndex;
            _showOnHomeScreen = showOnHomeScreen;
        }

        public int GetLevelpackID()
        {
            return _levelpackID;
        }

        public int GetLevelIndex()
        {
            return _levelIndex;
        }

        public bool ShowOnHomeScreen
        {
            get
            {
                return _showOnHomeScreen;
            }
        }
    }
}
