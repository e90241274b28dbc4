/*
 * Credits screen. Show stores a close callback and fills in the version label; Hide calls that
 * callback and clears it. Other buttons open contact, Facebook or Twitter links, and tapping the
 * name button five times opens the Heyzap mediation test suite. OpenLink chooses between an
 * Android email composer and the external link opener based on the link type.
 */
using UnityEngine;
using System;
using Tortavel.ToolKit;
using Tortavel.ToolKit.UserInterface;
using Tortavel.Kubiko.Settings;

namespace Tortavel.Kubiko.UserInterface.Home.Groups
{
    public class UICreditsGroup : UIElementsGroup
    {
        #region UI ELEMENTS
        [SerializeField]
        private UILabel _versionLabel;
        #endregion

        #region PRIVATE PARAMETERS
        private Action _closeHandler;
        private int _myNameClicksCounter = 0;
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Use this overload rather than the parameterless Show, so the version label and close
        /// callback get set. Returns the base Show result.
        /// </summary>
        public float Show(Action CloseHandler)
        {
            _closeHandler = CloseHandler;
            _versionLabel.text = GlobalSettings.Instance.FullVersion;
            return Show();
        }

        /// <summary>
        /// The handler is cleared after it is called, so a second Hide does not call it again.
        /// </summary>
        public override float Hide()
        {
            if (_closeHandler != null)
            {
                _closeHandler();
            }

            _closeHandler = null;
            return base.Hide();
        }

        public void OnBackButtonClick()
        {
            Hide();
        }

        public void OnContactButtonClick()
        {
            OpenLink(GlobalSettings.Instance.ContactsLink);
        }

        public void OnFacebookButtonClick()
        {
            ExternalLinksManager.Open(GlobalSettings.Instance.FacebookURL, true);
        }

        public void OnTwitterButtonClick()
        {
            ExternalLinksManager.Open(GlobalSettings.Instance.TwitterURL, true);
        }

        public void OnMyNameButtonClick()
        {
            _myNameClicksCounter++;

            // The counter is not reset on Show or Hide, so the five taps can be spread across
            // several visits.
            if (_myNameClicksCounter >= 5)
            {
                Debug.Log("Show HeyZap mediation test suite");
                Heyzap.HeyzapAds.ShowMediationTestSuite();
                _myNameClicksCounter = 0;
            }
        }
        #endregion

        #region PRIVATE METHODS
        private void OpenLink(ContactLink link)
        {
            // Link types other than Email and Web do nothing.
            switch (link.type)
            {
                case ContactLinkType.Email:

                    if (GlobalSettings.Instance.DevelopmentBuild)
                    {
                        ZedLogger.Log("Opening email composer for address: " + link.link, LoggerContext.General);
                    }

                    // The log line appears only in development builds, but the composer opens in
                    // every build.
                    EtceteraAndroid.showEmailComposer(link.link, "Kubiko", "", true);

                    break;

                case ContactLinkType.Web:

                    if (GlobalSettings.Instance.DevelopmentBuild)
                    {
                        ZedLogger.Log("Opening web page: " + link.link, LoggerContext.General);
                    }

                    ExternalLinksManager.Open(link.link, true);

                    break;
            }
        }
        #endregion
    }
}
