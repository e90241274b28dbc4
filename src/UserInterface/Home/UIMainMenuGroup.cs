/*
 * Main menu group. On Show it logs the screen, activates the play button, and picks default or
 * Google-styled achievement, leaderboard and sync icons depending on the build type. Cycle checks
 * the Google login every 2 seconds and switches between the Google+ sign-in button and the sync
 * button. Google state is read through the GoogleBuild and LoggedInToGoogle properties each time,
 * not cached.
 */
using UnityEngine;
using Tortavel.ToolKit;
using Tortavel.ToolKit.UserInterface;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Settings;

namespace Tortavel.Kubiko.UserInterface.Home
{
    public class UIMainMenuGroup : UIElementsGroup
    {
        #region UI ELEMENTS
        [SerializeField]
        private GameObject _playButton;

        [SerializeField]
        private UISprite _defaultAchievementIcon;
        [SerializeField]
        private UISprite _googleAchievementsIcon;

        [SerializeField]
        private UISprite _defaultLeaderboardIcon;
        [SerializeField]
        private UISprite _googleLeaderboardIcon;

        [SerializeField]
        private UISprite _defaultSyncIcon;
        [SerializeField]
        private UISprite _googleSyncIcon;
        [SerializeField]
        private UISprite _syncButton;
        [SerializeField]
        private Collider2D _syncButtonCollider;

        [SerializeField]
        private UISprite _googlePlusSprite;
        [SerializeField]
        private Collider2D _googlePlusButtonCollider;
        #endregion

        #region PUBLIC METHODS
        public override void Cycle(float deltaTime)
        {
            base.Cycle(deltaTime);

            // _lastGoogleCheck starts at 10 and is not reset by Show, so the first Cycle updates
            // the buttons at once. After that they update roughly every 2 seconds.
            _lastGoogleCheck += deltaTime;

            //Slowly update Google buttons
            if (_lastGoogleCheck > 2f)
            {
                UpdateLoginButtons(LoggedInToGoogle, true);
                _lastGoogleCheck = 0f;
            }
        }

        /// <summary>
        /// Show the login button when not logged in, show the sync button when logged in.
        /// </summary>
        /// <param name="loggedIn">Logged In.</param>
        /// <param name="init">Init.</param>
        private void UpdateLoginButtons(bool loggedIn, bool init)
        {
            // When init is true, a logged-out player sees the Google+ button without the sync
            // button, and a logged-in player sees the reverse. When init is false, both are hidden
            // and their colliders disabled.
            _googlePlusSprite.enabled = (loggedIn == false) ? init : false;
            _googlePlusButtonCollider.enabled = (loggedIn == false) ? init : false;

            _syncButton.alpha = (loggedIn == false || init == false) ? 0f : 1f;
            _syncButtonCollider.enabled = (loggedIn == false) ? false : init;
        }

        public override float Show()
        {
            SimpleSingleton<APIManager>.Instance.Analytics.LogScreen(LogScreens.Menu);
            NGUITools.SetActive(_playButton, true);
            bool googleBuild = GoogleBuild;

            //Achievements and leaderboard icons
            _defaultAchievementIcon.enabled = !googleBuild;
            _googleAchievementsIcon.enabled = googleBuild;
            _defaultLeaderboardIcon.enabled = !googleBuild;
            _googleLeaderboardIcon.enabled = googleBuild;

            //Log in / Sync buttons
            _defaultSyncIcon.enabled = !googleBuild;
            _googleSyncIcon.enabled = googleBuild;

            // These values are overwritten straight away by UpdateLoginButtons(true, true), which
            // hides Google+ and shows the sync button whatever the login state. The real state is
            // applied on the next Cycle check.
            _googlePlusSprite.enabled = LoggedInToGoogle;
            _googlePlusButtonCollider.enabled = LoggedInToGoogle;

            UpdateLoginButtons(true, true);

            return base.Show();
        }

        public override float Hide()
        {
            NGUITools.SetActive(_playButton, false);
            return base.Hide();
        }
        #endregion

        #region PARAMETERS
        private bool GoogleBuild
        {
            get { return GlobalSettings.Instance.BuildType == BuildType.GooglePlay; }
        }

        private bool LoggedInToGoogle
        {
            // Always false on builds that are not Google Play, so Cycle treats those players as
            // logged out.
            get { return GoogleBuild && SimpleSingleton<APIManager>.Instance.Score.LoggedIn; }
        }
        #endregion

        #region PRIVATE PARAMETERS
        private float _lastGoogleCheck = 10f;
        private bool _loggedIn = true;
        #endregion
    }
}
