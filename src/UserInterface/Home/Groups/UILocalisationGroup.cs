/*
 * Language picker. Show stores a close callback and a change-language callback. Every language
 * button goes through SelectLanguage, which calls the change handler and logs the code to
 * analytics. Hide calls the close handler and then clears both handlers, so clicks after Hide are
 * only logged.
 */
using UnityEngine;
using System;
using Tortavel.ToolKit;
using Tortavel.ToolKit.UserInterface;
using Tortavel.Kubiko.API;

namespace Tortavel.Kubiko.UserInterface.Home.Groups
{
    public class UILocalisationGroup : UIElementsGroup
    {
        #region PRIVATE PARAMETERS
        private Action _closeHandler;
        private Action<LanguageCode> _changeLanguageHandler;
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// The handlers stay in place until Hide, so several language taps in one visit each reach
        /// the change handler.
        /// </summary>
        public float Show(Action CloseHandler, Action<LanguageCode> ChangeLanguageHandler)
        {
            _closeHandler = CloseHandler;
            _changeLanguageHandler = ChangeLanguageHandler;
            return Show();
        }

        public override float Hide()
        {
            if (_closeHandler != null)
            {
                _closeHandler();
            }

            _closeHandler = null;
            _changeLanguageHandler = null;
            return base.Hide();
        }

        public void OnBackButtonClick()
        {
            Hide();
        }

        public void OnENButtonClick()
        {
            SelectLanguage(LanguageCode.EN);
        }

        public void OnDEButtonClick()
        {
            SelectLanguage(LanguageCode.DE);
        }

        public void OnFRButtonClick()
        {
            SelectLanguage(LanguageCode.FR);
        }

        public void OnESButtonClick()
        {
            SelectLanguage(LanguageCode.ES);
        }

        public void OnPTButtonClick()
        {
            SelectLanguage(LanguageCode.PT);
        }

        public void OnITButtonClick()
        {
            SelectLanguage(LanguageCode.IT);
        }

        public void OnRUButtonClick()
        {
            SelectLanguage(LanguageCode.RU);
        }

        public void OnZHButtonClick()
        {
            SelectLanguage(LanguageCode.ZH);
        }

        public void OnKOButtonClick()
        {
            SelectLanguage(LanguageCode.KO);
        }

        public void OnJAButtonClick()
        {
            SelectLanguage(LanguageCode.JA);
        }

        public void OnUKButtonClick()
        {
            SelectLanguage(LanguageCode.UK);
        }

        public void OnCSButtonClick()
        {
            SelectLanguage(LanguageCode.CS);
        }

        public void OnTRButtonClick()
        {
            SelectLanguage(LanguageCode.TR);
        }

        /// <summary>
        /// Analytics is logged even when no handler is set; for example, LanguageCode.PT is logged
        /// as "pt".
        /// </summary>
        private void SelectLanguage(LanguageCode code)
        {
            if (_changeLanguageHandler != null)
            {
                _changeLanguageHandler(code);
            }

            SimpleSingleton<APIManager>.Instance.Analytics.LogLanguageChange(code.ToString().ToLower());
        }
        #endregion
    }
}
