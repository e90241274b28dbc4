/*
 * Runs the in-game HUD: the pause menu, tutorials, the rotations counter, the hint and share
 * buttons and the completion screen. Button handlers either raise the ExitToMenu, Undo and UseHint
 * events for gameplay code or open confirmation popups. The pause menu and popups share the base
 * class's counted overlay. After completion, the next-level button goes first to a rate popup,
 * then to a between-level ad, then to the supplied handler. Sharing fades a splash, turns off the
 * UI camera and hands the capture to the AndroidScreenshot component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tortavel.ToolKit.UserInterface;
using Tortavel.ToolKit.Events;
using ZNotificationCenter;
using Tortavel.Kubiko.API;
using Tortavel.ToolKit;
using Tortavel.Kubiko.Audio;
using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.UserInterface.Popups;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.UserInterface.Game.Groups;
using Tortavel.Kubiko.Data;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.GameData.Models;
using StuckPixel;
using Tortavel.Kubiko.Helpers;

namespace Tortavel.Kubiko.UserInterface.Game {

	public class UIGameScreenController : UIScreenController {
		[SerializeField] UIElementsGroup _permanentGroup;
		[SerializeField] UIElementsGroup _gameplayControlsGroup;
		[SerializeField] UIElementsGroup _pauseMenuGroup;
		[SerializeField] UITutorialGroup _tutorialGroup;
		[SerializeField] UIPuzzleCompleteGroup _puzzleCompleteGroup;
		[SerializeField] UISprite _soundButtonIcon;
		[SerializeField] UISprite _musicButtonIcon;
		[SerializeField] UIElement _undoButton;
		[SerializeField] Camera _nguiCamera;

		[SerializeField] UISprite _photoSplash;
		[SerializeField] UILabel _rotationsLabel;
		[SerializeField] UILabel _rotationsLabelHint;
		[SerializeField] AndroidScreenshot _screenshotTaker;
		System.Action _showNextLevelHandler;
		bool _blockNextLevelButton = false;
		enum State { Playing = 1, Pause = 2 };
        State _state = State.Playing;
		bool _completed;
		Popup _processingPopup;
		bool _shareInProgress;
		IEnumerator _shakeRotationsLabelAnimation = null;

        public event System.Action ExitToMenu;
        public event System.Action Undo;
        public event System.Action UseHint;
		IEnumerator _rotationsLeftHintAnimation = null;

		protected override void Init() {
			// The Initialized guard limits group setup to the first Init call; the analytics
			// screen log below runs on every call.
			if(!Initialized) {
				//Hide this upfront so we don't see it without context
				_undoButton.Init(false);
				_undoButton.Hide();
				//Add groups for the controlling
				AddGroup(_permanentGroup);
				AddGroup(_gameplayControlsGroup);
				//Pause menu
				_pauseMenuGroup.Init();
				//Tutorial group
				_tutorialGroup.Init();
				//Puzzle Complete
				_puzzleCompleteGroup.Init();
				//Immediately hide all the groups that should appear only later on
				_pauseMenuGroup.Hide();
			}
			base.Init();
			//Logging
			API.APIManager.Instance.Analytics.LogScreen(LogScreens.Game);
		}

		protected override void Cycle(float deltaTime) {
			base.Cycle(deltaTime);
			// The completion group is ticked here with the same frame time the base cycle
			// receives.
			_puzzleCompleteGroup.Cycle(deltaTime);
        }

		protected override void Destroy() {
			// Drops the next-level callback so the handler from a finished level is not kept.
			_showNextLevelHandler = null;
			base.Destroy();
		}

		//Public controls

		/// <summary>
		/// Sets up the controller to correctly display the complete player result and his coins, also displays the tutorial for sharing in case its needed
		/// </summary>
		/// <param name="seconds">Time it took for completion</param>
		/// <param name="stars">Stars earnt during completion</param>
		/// <param name="score">Score earnt during completion</param>
		public void ShowPuzzleCompletionScreen(int seconds, int stars, int score, int rotations, string levelName, System.Action ShowNextLevelHandler) {
			// Once this is set, menu and restart skip their confirmation popups and the hint
			// button stays hidden.
			_completed = true;
			_showNextLevelHandler = ShowNextLevelHandler;
			_gameplayControlsGroup.Hide();
			_undoButton.Hide();
			_puzzleCompleteGroup.Show(stars, score, seconds, rotations, levelName);
			_tutorialGroup.HideVisibleTutorial();
			if(TutorialManager.Instance.DisplaySharingSuggestion()) {
				// The sharing suggestion appears 3 seconds after the completion screen opens.
				StartCoroutine(ShowTutorialWithDelay(3, TutorialManager.SHARING_SUGGESTION));
			}
		}

		/// <summary>
		/// Shows the controls tutorial
		/// </summary>
		/// <param name="tutorial">Tutorial to show.</param>
		public void ShowControlsTutorial(int tutorial) {
			_tutorialGroup.Show(tutorial, 3f);
		}

		/// <summary>
		/// Displays the hints button in case its not visible already
		/// </summary>
		public void ShowHintsButton() {
			// _undoButton serves as the hint button here; it is not shown again after completion.
			if(!_undoButton.Visible && !_completed) {
				_undoButton.Show();
			}
		}

		/// <summary>
		/// Hides the hints button in case its already visible
		/// </summary>
		public void HideHintsButton() {
			if(_undoButton.Visible) {
				_undoButton.Hide();
			}
		}

		/// <summary>
		/// Call this to display the rotation count on the screen
		/// </summary>
		public void EnableRotationsNumber() {
			_rotationsLabel.gameObject.SetActive(true);
			// The hint label starts fully transparent; ShowRotationsNumberHint raises its alpha
			// when needed.
			_rotationsLabelHint.alpha = 0f;
		}

		/// <summary>
		/// Use this to display the rotation count
		/// </summary>
		/// <param name="rotations">Rotations left</param>
		public void SetRotationsNumber(int rotations, bool showHint) {
			int currentFakeRotation = 0;
			// The shown number is read back from the label, and unparsable text counts as 0.
			// Example: label "5" with rotations 5 changes nothing, while rotations 2 updates the
			// text, pulses the label and starts the shake.
			int.TryParse(_rotationsLabel.text, out currentFakeRotation);
			if(currentFakeRotation != rotations) {
				_rotationsLabel.text = rotations.ToString();
				StartCoroutine(ScaleRotationsLabel(0.1f, 0.9f));
				// Any running shake stops on every change. It restarts only while fewer than 3
				// rotations remain, since ShakeRotationsLabel loops forever.
				if(_shakeRotationsLabelAnimation != null) {
					StopCoroutine(_shakeRotationsLabelAnimation);
					_shakeRotationsLabelAnimation = null;
				}
				if(rotations < 3) {
					_shakeRotationsLabelAnimation = ShakeRotationsLabel(1);
					StartCoroutine(_shakeRotationsLabelAnimation);
				}
				if(showHint) {
					// The hint animation restarts from the top so two copies never move the same
					// label.
					if(_rotationsLeftHintAnimation != null) {
						StopCoroutine(_rotationsLeftHintAnimation);
					}
					_rotationsLeftHintAnimation = ShowRotationsNumberHint();
					StartCoroutine(_rotationsLeftHintAnimation);
				}
			}
		}

        public void OnPauseButtonClick() {
            // Paired with HideOverlay in OnContinueButtonClick, so the shared overlay counter
            // returns to its earlier value.
            ShowOverlay();
			UpdateAudioButtons();
			_state = State.Pause;
			_pauseMenuGroup.Show();
        }

        public void OnUndoButtonClick() {
			if(Undo != null) {
				Undo();
			}
        }

        public void OnHintButtonClick() {
			// The price shown here, from global settings, is the amount charged on confirm.
			int hintPrice = GlobalSettings.Instance.HintPrice;
			PopupManager.Instance.ShowPopupHintUseConfirm(
				OnHintPopupConfirm,
				null,
				"POPUP_HINT_USE_HEADER",
				hintPrice,
				PlayerDataManager.Instance.Wallet.Coins
			);
        }

		public void OnContinueButtonClick() {
			HideOverlay();
			_pauseMenuGroup.Hide();
			_state = State.Playing;
		}

		public void OnMenuButtonClick() {
			if(_completed) {
				OnPuzzleExitConfirm();
			} else {
				PopupManager.Instance.ShowLevelQuitConfirmPopup(OnPuzzleExitConfirm, null);
			}
		}

		public void OnRestartButtonClick() {
			if(_completed) {
				OnRestartConfirm();
			} else {
				PopupManager.Instance.ShowRestartConfirmPopup(OnRestartConfirm, null);
			}
		}

		public void OnSoundButtonClick() {
			AudioManager.Instance.ToggleSound();
			UpdateAudioButtons();
		}

		public void OnMusicButtonClick() {
			AudioManager.Instance.ToggleMusic();
			UpdateAudioButtons();
		}

		public void OnShareButtonClick() {
			// Taps are ignored while a share sequence is running.
			if(!_shareInProgress) {
				StartCoroutine(ShareImage());
			}
		}

		public void OnNextLevelButtonClick() {
			ProcessNextLevelButtonClick(false);
		}

		void OnInterstitialClosed() {
			// Clears the processing popup and the block set when the ad started, then repeats the
			// next-level flow; whether another ad appears depends on ShouldDisplayBetweenLevelAd.
			if(_processingPopup != null) {
				_processingPopup.Hide();
				_processingPopup = null;
			}
			_blockNextLevelButton = false;
			ProcessNextLevelButtonClick(false);
		}

		void OnRatePopupClosed(UIElementsGroup popup) {
			// Unsubscribes first so a reused popup does not call back twice, then continues with
			// ads skipped.
			popup.Closed -= OnRatePopupClosed;
			ProcessNextLevelButtonClick(true);
		}

		//Overrides

		protected override void CreateEventListeners() {
			base.CreateEventListeners();
			// Each subscription here has a matching removal in RemoveEventListeners; both audio
			// events share one handler.
			APIManager.Instance.AdsMediation.InterstitialClosed += OnInterstitialClosed;
			AudioManager.Instance.soundStateUpdate += OnSoundStateUpdate;
			AudioManager.Instance.musicStateUpdate += OnSoundStateUpdate;
		}

		protected override void RemoveEventListeners() {
			base.RemoveEventListeners();
			APIManager.Instance.AdsMediation.InterstitialClosed -= OnInterstitialClosed;
			AudioManager.Instance.soundStateUpdate -= OnSoundStateUpdate;
			AudioManager.Instance.musicStateUpdate -= OnSoundStateUpdate;
		}

		void OnPuzzleExitConfirm() {
            if (ExitToMenu != null) {
                ExitToMenu();
            }
		}

		void OnRestartConfirm() {
			Restart();
		}

		void OnHintPopupConfirm() {
			int hintPrice = GlobalSettings.Instance.HintPrice;
			// Coins are charged only on confirm. When UseCoins returns false, no hint is used and
			// the store's not-enough-coins popup opens instead.
			if(PlayerDataManager.Instance.Wallet.UseCoins(hintPrice)) {
                if (UseHint != null) {
                    UseHint();
                }
			} else {
				APIManager.Instance.Store.ShowNotEnoughCoinsPopup();
			}
		}

		void OnSoundStateUpdate(bool status) {
			UpdateAudioButtons();
		}
		
		void OnScreenshotReady(string path) {
			_shareInProgress = false;
			if(_nguiCamera != null) {
				_nguiCamera.enabled = true;
				string message = LocalisationManager.Instance.Get("POPUP_SHARE_LEVEL_MESSAGE", LocalisationPages.Popups);
				message = string.Format(message, GlobalSettings.Instance.ShareURLShort);
				Debug.Log("OnScreenshotReady: " + message);
				StartCoroutine(ShareImageWithDelay(path, message, 0.1f));
			}
		}

		void OnSharingFinishedWithActivityTypeEvent(string media) {
			APIManager.Instance.Analytics.LogLevelShare(media);
		}

		protected override bool OnAndroidBackButton () {
			// Back always counts as handled, so the base class never offers to quit from this
			// screen. While playing it opens the pause menu; while paused it goes to the menu
			// flow.
			bool handled = true;
			switch(_state) {
			case State.Playing: 	OnPauseButtonClick(); break;
			case State.Pause: 		OnMenuButtonClick(); break;
			default: break;
			}
			return handled;
		}

		//Local
		void UpdateAudioButtons() {
			// Disabled channels are dimmed to 20% opacity rather than hidden.
			_soundButtonIcon.alpha = !AudioManager.Instance.IsSoundEnabled() ? 0.2f : 1f;
			_musicButtonIcon.alpha = !AudioManager.Instance.IsMusicEnabled() ? 0.2f : 1f;
		}

		void ProcessNextLevelButtonClick(bool skipAds) {
			// Set while a between-level ad is open, so repeated taps do nothing until
			// OnInterstitialClosed.
			if(_blockNextLevelButton) {
				return;
			}
			// The rate popup comes first, then an ad unless skipAds is set, then the next-level
			// handler. If DisplayPopup returns null, nothing else happens on this click.
			if(RateMeController.Instance.ShouldDisplayPopup()) {
				PopupRateMe popup = RateMeController.Instance.DisplayPopup(LogScreens.Game);
				if(popup != null) {
					popup.Closed += OnRatePopupClosed;
				}
			} else if(APIManager.Instance.AdsMediation.ShouldDisplayBetweenLevelAd() && !skipAds) {
				_blockNextLevelButton = true;
				_processingPopup = PopupManager.Instance.ShowProcessingPopup();
				APIManager.Instance.AdsMediation.ShowBetweenLevelAd();
			} else {
				if(_showNextLevelHandler != null) {
					_showNextLevelHandler();
				}
			}
		}

		protected override bool InitOnStart {
			get { return false; }
		}

		//Animations & Coroutines

		IEnumerator ShowTutorialWithDelay(float delay, int tutorial) {
			yield return new WaitForSeconds(delay);
			ShowControlsTutorial(tutorial);
		}

		IEnumerator SwitchBackUI(float delay) {
			yield return new WaitForSeconds(delay);
			if(_nguiCamera != null) {
				_nguiCamera.enabled = true;
			}
		}

		IEnumerator ShareImage() {
			_shareInProgress = true;
			float duration = 1f;
			if(_photoSplash != null) {
				Debug.Log ("Play audio effect here");
				_photoSplash.alpha = 0.8f;
				// iTween calls OnSplashAlphaUpdate by name each frame, fading the splash from 0.8
				// to 0 over the same second the coroutine waits.
				iTween.ValueTo(gameObject, iTween.Hash("from", 0.8f, "to", 0f, "time", duration, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "OnSplashAlphaUpdate"));
			}
			yield return new WaitForSeconds(duration);
			if(_nguiCamera != null) {
				// The UI camera is turned off before the capture so the HUD is left out of the
				// screenshot; SwitchBackUI turns it on again after 0.5 seconds.
				_nguiCamera.enabled = false;
				Debug.Log ("OnShareButtonClick");
				if(_screenshotTaker != null) {
					string link = LocalisationManager.Instance.Get("POPUP_SHARE_LEVEL_MESSAGE", LocalisationPages.Popups);
					link = string.Format(link, GlobalSettings.Instance.ShareURLShort);
					_screenshotTaker.TakeAndShareScreenShot(link);
				}
				StartCoroutine(SwitchBackUI(0.5f));
				yield return new WaitForSeconds(0.2f);
				// The share lock is released 0.2 seconds after the request, while the UI is still
				// hidden.
				_shareInProgress = false;
			}
		}

		IEnumerator ShareImageWithDelay(string path, string text, float delay) {
			yield return new WaitForSeconds(delay);
		}

		void OnSplashAlphaUpdate(float alpha) {
			_photoSplash.alpha = alpha;
		}

		IEnumerator ScaleRotationsLabel(float scaleUpDuration, float scaleDownDuration) {
			// Grows the label to 1.6 times its size over scaleUpDuration, then eases it back to
			// normal size over scaleDownDuration.
			iTween.ScaleTo(_rotationsLabel.gameObject, iTween.Hash(
				"scale", Vector3.one * 1.6f,
				"time", scaleUpDuration,
				"easetype", iTween.EaseType.linear
			));
			yield return new WaitForSeconds(scaleUpDuration);
			iTween.ScaleTo(_rotationsLabel.gameObject, iTween.Hash(
				"scale", Vector3.one,
				"time", scaleDownDuration
			));
		}
		
		IEnumerator ShakeRotationsLabel(float delay) {
			yield return new WaitForSeconds(delay);
			// Loops until SetRotationsNumber stops it. Each 2.1-second cycle shakes the label by
			// 10 degrees around Z for 1 second and pulses it to 1.3 times its size.
			while(true) {
				iTween.ShakeRotation(_rotationsLabel.gameObject, iTween.Hash(
					"amount", new Vector3(0, 0, 10),
					"time", 1f
				));
				iTween.ScaleTo(_rotationsLabel.gameObject, iTween.Hash(
					"scale", Vector3.one * 1.3f,
					"time", 0.1f,
					"easetype", iTween.EaseType.linear
				));
				yield return new WaitForSeconds(0.1f);
				iTween.ScaleTo(_rotationsLabel.gameObject, iTween.Hash(
					"scale", Vector3.one,
					"time", 0.5f
				));
				yield return new WaitForSeconds(2);
			}
		}

		IEnumerator ShowRotationsNumberHint() {
			Transform trans = _rotationsLabelHint.transform;
			_rotationsLabelHint.alpha = 0f;
			trans.localPosition = Vector3.zero;
			iTween.MoveTo(_rotationsLabelHint.gameObject, iTween.Hash(
				"position", new Vector3(0, -70f, 0),
				"islocal", true,
				"time", 1f,
				"easetype", iTween.EaseType.easeOutExpo
			));
			float timer = 1f;
			float percents;
			while(timer >= 0) {
				// Alpha follows the label's height: 0 at the start position and full at the -70
				// target, so y = -35 gives 0.5.
				percents = trans.localPosition.y / -70f;
				_rotationsLabelHint.alpha = percents;
				timer -= Time.deltaTime;
				yield return null;
			}
			// Holds the hint for 1.5 seconds, then slides it back while the same ratio fades it
			// out.
			yield return new WaitForSeconds(1.5f);
			iTween.MoveTo(_rotationsLabelHint.gameObject, iTween.Hash(
				"position", new Vector3(0, 0, 0),
				"islocal", true,
				"time", 0.5f,
				"easetype", iTween.EaseType.easeInExpo
			));
			timer = 0.5f;
			while(timer >= 0) {
				percents = trans.localPosition.y / -70f;
				_rotationsLabelHint.alpha = percents;
				timer -= Time.deltaTime;
				yield return null;
			}
			// Forces full transparency in case the last frame stopped short of position 0.
			_rotationsLabelHint.alpha = 0f;
		}

		void Restart() {
			// Hide returns how long the screen takes to hide; the current scene reloads only after
			// that time.
			float hideDuration = Hide();
			StartCoroutine(RestartWithDelay(hideDuration));
		}

		IEnumerator RestartWithDelay(float delay) {
			yield return new WaitForSeconds(delay);
			Application.LoadLevel(Application.loadedLevel);
		}

	}
}
