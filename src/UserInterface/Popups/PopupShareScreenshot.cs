/*
 * Captures a square screenshot, saves it as a PNG in persistent storage and shows it in a popup
 * that shares it by Facebook, Twitter or email. Calling Show does nothing. Instead, TakeScreenshot
 * can hide a panel, waits for the frame to finish rendering, grabs and scales the image and writes
 * the file. SetScreenshot then stores the path and texture, restores the panel and shows the
 * popup. Sharing hides the popup, logs the share and posts the subject, message text, file path
 * and PNG bytes.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Prime31;

using Tortavel.ToolKit;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Settings;

namespace Tortavel.Kubiko.UserInterface.Popups
{
    public class PopupShareScreenshot : Popup
    {
        public UITexture screenshotTexture;
        public UILabel messageLabel;

        private UIPanel _ignorePanel;

        private Texture2D _screenshotTexture;
        private string _screenshotPath;
        
        public PopupShareScreenshot() : base()
        {
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Textures created at runtime are not freed with the object, so the captured one is
        /// destroyed here, and each earlier one when the next capture replaces it.
        /// </summary>
        void OnDestroy()
        {
            if(_screenshotTexture != null)
            {
                GameObject.Destroy(_screenshotTexture);
                _screenshotTexture = null;
            }
        }
        
        public override float Show()
        {
            // Returns 0 and shows nothing, so the popup only appears through SetScreenshot once a
            // capture exists.
            return 0f;
        }

        public void TakeScreenshot(UIPanel panelToIgnore)
        {
            if (panelToIgnore != null)
            {
                _ignorePanel = panelToIgnore;
                // Alpha 0 keeps the panel out of the captured frame, and SetScreenshot sets it
                // back to 1.
                _ignorePanel.alpha = 0f;
            }
            StartCoroutine(SaveScreenShot("share_screenshot.png", SetScreenshot));
        }

        public void SetScreenshot(string pathfile, Texture2D screenshot)
        {
            _screenshotPath = pathfile;
            if (_screenshotTexture != null)
                GameObject.Destroy(_screenshotTexture);
            _screenshotTexture = screenshot;
            screenshotTexture.mainTexture = _screenshotTexture;
           
            if(_ignorePanel != null)
            {
                _ignorePanel.alpha = 1f;
                _ignorePanel = null;
            }

            // Calls the base Show directly, skipping this class's override, which does nothing.
            base.Show();
        }

        public override bool HandleAndroidBackButton()
        {
            OnCancelButtonClick();

            return true;
        }

        private void OnFacebookButtonClick()
        {
            ShareWithMedia(SocialMedia.Facebook);
        }
        
        private void OnTwitterButtonClick()
        {
            ShareWithMedia(SocialMedia.Twitter);
        }
        
        private void OnEmailButtonClick()
        {
            ShareWithMedia(SocialMedia.Email);
        }
        
        private void OnCancelButtonClick()
        {
            Hide();
            SendCancelEvent();
        }
        
        private void ShareWithMedia(SocialMedia media)
        {
            Hide();

            APIManager.Instance.Analytics.LogLevelShare(media.ToString());
            // Needs a completed capture, because the texture is encoded to PNG here.
            APIManager.Instance.Social.PostTextAndImage(LocalisationManager.Instance.Get("POPUP_SHARE_LEVEL_SUBJECT", LocalisationPages.Popups), messageLabel.text, _screenshotPath, _screenshotTexture.EncodeToPNG(), GlobalSettings.Instance.GameSiteURL, media, SocialAction.ShareLevelScreenshot);
        }
        
        private IEnumerator SaveScreenShot(string filename, System.Action<string, Texture2D> CompletionHandler)
        {
            // The capture runs as a coroutine on AbstractManager.coroutineSurrogate, and this
            // coroutine waits for it to finish.
            yield return AbstractManager.coroutineSurrogate.StartCoroutine(GetScreenShotTexture(delegate(Texture2D tex)
            {
                var pathToImage = Path.Combine(Application.persistentDataPath, filename);
                File.WriteAllBytes(pathToImage, tex.EncodeToPNG());
                
                if (CompletionHandler != null)
                    CompletionHandler(pathToImage, tex);
            }));
        }
        
        private IEnumerator GetScreenShotTexture(System.Action<Texture2D> CompletionHandler)
        {
            // Pixels can only be read once the frame has been rendered, which is why this waits
            // for the end of the frame.
            yield return new WaitForEndOfFrame();

            var tex = new Texture2D(Screen.height, Screen.height, TextureFormat.RGB24, false);
            // Takes a centred square as tall as the screen. On a 1920x1080 screen the rect starts
            // at x 420 and is 1080 wide, trimming 420 pixels from each side.
            tex.ReadPixels(new Rect((Screen.width - Screen.height) * 0.5f, 0, Screen.height, Screen.height), 0, 0);
            tex.Apply();
            // The square is then resized to 512 by 512 before it is saved and shown.
            TextureScale.Bilinear(tex, 512, 512);
            CompletionHandler(tex);
        }
    }
}
