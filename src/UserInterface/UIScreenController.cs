/*
 * Serves as the base for screen controllers. It sets up popups and the pause overlay once and
 * sends the Escape key through popups and then through the screen. It also keeps one counted
 * overlay shared by pause menus and by popups announced through global events.
 */
using UnityEngine;
using ZNotificationCenter;
using Tortavel.ToolKit.UserInterface;
using Tortavel.ToolKit.Events;
using Tortavel.Kubiko.Localisation;
using Tortavel.ToolKit;
using Tortavel.Kubiko.UserInterface.Popups;
using Tortavel.Kubiko.API;

namespace Tortavel.Kubiko.UserInterface {
	public class UIScreenController : UIController {

		[SerializeField] protected PopupManager _popups;
		[SerializeField] UIElementsGroup _pauseOverlayGroup;

        public event System.Action OverlayDisplayed;
        public event System.Action OverlayHidden;
		private int _overlayCounter;
		private bool _overlayVisible;

		protected override void Init() {
			if(!Initialized) {
				// Caps rendering at 30 frames per second for screens built on this class.
				Application.targetFrameRate = 30;
				LocalisationManager.Instance.LocalizeNGUI();
				_popups.Init();
				//Pause overlay group
				_pauseOverlayGroup.Init();
			}
			base.Init();
		}

		protected override void Cycle(float deltaTime) {
			base.Cycle(deltaTime);
			// Escape goes to open popups first, then to OnAndroidBackButton; the quit popup
			// appears only if both decline. The default OnAndroidBackButton returns true, so a
			// screen must override it to return false to reach the quit popup.
			if(Input.GetKeyDown(KeyCode.Escape) && !_popups.HandleAndroidBackButton() && !OnAndroidBackButton()) {
				Debug.Log("Android Back button not handled, so trying to quit the app");
				PopupManager.Instance.ShowQuitGamePopup(OnConfirmAppExit, null);
			}
		}
		
		protected override void Destroy() {
			_popups.Destroy();
			base.Destroy();
		}
		
		protected void ShowOverlay() {
			// Counts nested requests: a popup opened over the pause menu makes 2, and closing it
			// leaves 1 with the overlay still shown.
			_overlayCounter++;
			if(_overlayCounter > 0 && !_overlayVisible) {
				_pauseOverlayGroup.Show();
				_overlayVisible = true;
                if (OverlayDisplayed != null) {
                    OverlayDisplayed();
                }
			}
		}

		protected void HideOverlay() {
			_overlayCounter--;
			// The counter is clamped at 0, so extra hides never push it negative, and a later
			// single show still displays the overlay.
			if(_overlayCounter <= 0) {
				_overlayCounter = 0;
				if(_overlayVisible) {
					_pauseOverlayGroup.Hide();
					_overlayVisible = false;
                    if (OverlayHidden != null) {
                        OverlayHidden();
                    }
				}
			}
		}

		protected override void CreateEventListeners() {
			EventManager.AddListener(GameEvent.GLOBAL_SHOW_POPUP, OnShowPopup);
			EventManager.AddListener(GameEvent.GLOBAL_HIDE_POPUP, OnHidePopup);
			base.CreateEventListeners();
		}

		protected override void RemoveEventListeners() {
			EventManager.RemoveListener(GameEvent.GLOBAL_SHOW_POPUP, OnShowPopup);
			EventManager.RemoveListener(GameEvent.GLOBAL_HIDE_POPUP, OnHidePopup);
			base.RemoveEventListeners();
		}
		
		void OnShowPopup() {
			ShowOverlay();
		}
		
		void OnHidePopup() {
			HideOverlay();
		}
		
		protected virtual bool OnAndroidBackButton() {
			return true;
		}
		
		protected virtual void OnConfirmAppExit() {
			Debug.Log("Application.Quit()");
			Application.Quit();
		}
	}
}
