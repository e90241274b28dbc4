/*
 * Builds screens in the test engine and drives PopupManager's queue and the game screen through
 * their button handlers, engine steps and simulated time. Screen builds a controller, localises
 * the hint popup's price and balance labels and counts overlay events. GameScreen also loads the
 * Game scene and runs the non-public Init, as the gameplay would. The tests show that popups queue
 * under one overlay and each handler runs once per showing. They also cover the back key, pause
 * and audio toggles, restart, hints, completion, ads before the next level, the rotations label
 * and sharing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Heyzap;
using StuckPixel;
using UnityEngine;
using Tortavel.ToolKit.UserInterface;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Audio;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.GameData.Models;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.Data.PlayerData.Models;
using Tortavel.Kubiko.Helpers;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.UserInterface;
using Tortavel.Kubiko.UserInterface.Game;
using Tortavel.Kubiko.UserInterface.Game.Groups;
using Tortavel.Kubiko.UserInterface.Popups;
using Xunit;

public class PopupAndGameScreenTests : TestHost
{
	/// <summary>
	/// _yes and _no count calls of the Yes and No handlers; _shown and _hidden count the screen's
	/// overlay events.
	/// </summary>
	int _yes, _no, _shown, _hidden;

	void Yes() { _yes++; }
	void No() { _no++; }

	/// <summary>
	/// Whether the component in target's field name is on an active GameObject.
	/// </summary>
	static bool Shown(object target, string name) { return Get<Component>(target, name).gameObject.activeSelf; }

	/// <summary>
	/// Presses Escape for one engine step, which is when the screen and popups read the back key.
	/// </summary>
	static void Back() { Input.SetKeyDown(KeyCode.Escape); EngineLoop.Step(); }

	T Screen<T>() where T : UIScreenController
	{
		T screen = (T)Build(new GameObject("Screen"), typeof(T));
		PopupHintUseConfirm hint = Get<PopupHintUseConfirm>(Get<PopupManager>(screen, "_popups"), "_popupHintUseConfirm");
		foreach (string key in new[] { "PRICE", "BALANCE" })
		{
			// "PRICE" and "BALANCE" become the fields "_priceLabel" and "_balanceLabel" and the
			// keys POPUP_HINT_USE_PRICE and POPUP_HINT_USE_BALANCE.
			LocaliseLabel label = Get<UILabel>(hint, "_" + key.ToLower() + "Label").gameObject.AddComponent<LocaliseLabel>();
			label.page = LocalisationPages.Popups;
			label.wordKey = "POPUP_HINT_USE_" + key;
			label.resizeGameObjects = new GameObject[0];
		}
		screen.OverlayDisplayed += () => _shown++;
		screen.OverlayHidden += () => _hidden++;
		return screen;
	}

	/// <summary>The game scene: loaded, its screen built, then inited by the gameplay.</summary>
	UIGameScreenController GameScreen()
	{
		Application.LoadLevel("Game");
		EngineLoop.Step();
		UIGameScreenController screen = Screen<UIGameScreenController>();
		// The screenshot taker gets a Camera before the next step, which runs its start logic.
		Get<AndroidScreenshot>(screen, "_screenshotTaker").gameObject.AddComponent<Camera>();
		EngineLoop.Step();
		// Init is non-public on UIController, so it is invoked by reflection after the scene and
		// screen are set up.
		typeof(UIController).GetMethod("Init", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, null);
		return screen;
	}

	[Fact]
	public void PopupQueueShowsOneAtATimeUnderOneOverlay()
	{
		UIScreenController screen = Screen<UIScreenController>();
		EngineLoop.Step();
		PopupMessage message = PopupManager.Instance.ShowMessagePopup(Yes, "first");
		PopupManager.Instance.ShowMessagePopup(No, "second");
		// Two popups asked for at once raise the overlay once; the second waits in the queue.
		Assert.Equal((1, true), (_shown, Shown(screen, "_pauseOverlayGroup")));

		message.OnConfirmButtonClick();
		// The confirm starts hiding the popup but does not change its text in the same call.
		Assert.Equal("first", Get<UILabel>(message, "_label").text);
		EngineLoop.Run(0.5f);
		// After half a second the same PopupMessage instance comes back with the queued text,
		// having called only the first handler.
		Assert.Equal(("second", true, 1, 0), (Get<UILabel>(message, "_label").text, message.gameObject.activeSelf, _yes, _no));

		message.OnConfirmButtonClick();
		EngineLoop.Run(1f);
		// The overlay is hidden once the queue is empty, and each overlay event fires only once.
		Assert.Equal((false, 1, 1, 1), (Shown(screen, "_pauseOverlayGroup"), _no, _shown, _hidden));
	}

	[Fact]
	public void SkippableProcessingPopupMakesWayAndIsDroppedWhileOthersWait()
	{
		Screen<UIScreenController>();
		EngineLoop.Step();
		PopupManager popups = PopupManager.Instance;
		PopupProcessing processing = popups.ShowProcessingPopup();
		PopupMessage message = popups.ShowMessagePopup(null, "m");
		EngineLoop.Run(0.5f);
		// The processing popup gives way to the queued message instead of keeping it waiting.
		Assert.Equal((false, true), (processing.gameObject.activeSelf, message.gameObject.activeSelf));

		popups.ShowProcessingPopup();
		PopupTransactionResult result = popups.ShowTransactionResultPopup(null, true);
		EngineLoop.Run(0.5f);
		Assert.True(message.gameObject.activeSelf);
		message.OnConfirmButtonClick();
		EngineLoop.Run(0.5f);
		// A processing popup queued behind others is dropped, the result popup is shown next, and
		// the overlay never hides in between.
		Assert.Equal((false, true, 1, 0), (processing.gameObject.activeSelf, result.gameObject.activeSelf, _shown, _hidden));
		// A true result shows the success label and hides the failure label.
		Assert.Equal((true, false), (Shown(result, "_successLabel"), Shown(result, "_failureLabel")));
	}

	[Fact]
	public void EachPopupButtonRunsTheHandlerPushedForThatShowingOnce()
	{
		Screen<UIScreenController>();
		EngineLoop.Step();
		PopupManager p = PopupManager.Instance;
		var cases = new (Func<Action> showAndClick, bool yes)[]
		{
			(() => p.ShowMessagePopup(Yes, "m").OnConfirmButtonClick, true),
			(() => p.ShowLevelQuitConfirmPopup(Yes, No).OnYesButtonClick, true),
			(() => p.ShowPromoPopup(Yes, No).OnNoButtonClick, false),
			(() => p.ShowTransactionResultPopup(Yes, false).OnConfirmButtonClick, true),
			(() => p.ShowSocialSharingResultPopup(Yes, true, default, 5).OnConfirmButtonClick, true),
			(() => p.ShowPopupHintUseConfirm(Yes, No, "POPUP_HINT_USE_HEADER", 7, 12).OnNoButtonClick, false),
		};
		// Each case shows a popup and clicks the same button twice; only the handler for that
		// button runs, and only once.
		foreach (var (showAndClick, yes) in cases)
		{
			_yes = _no = 0;
			Action click = showAndClick();
			click();
			click();
			EngineLoop.Run(0.5f);
			Assert.Equal(yes ? (1, 0) : (0, 1), (_yes, _no));
		}

		_yes = _no = 0;
		p.ShowNotEnoughCoinsPopup(Yes, No).OnYesButtonClick();
		EngineLoop.Run(0.5f);
		// Confirming the not enough coins popup calls Yes and also opens the shop popup.
		Assert.Equal((1, 0, true), (_yes, _no, Shown(p, "_popupShop")));
	}

	[Fact]
	public void BackKeyGoesToThePopupOnTopElseTheGameScreenPausesThenAsksToQuit()
	{
		UIGameScreenController screen = GameScreen();
		int exits = 0;
		screen.ExitToMenu += () => exits++;
		Back();
		// The first back press pauses the game and raises the overlay.
		Assert.Equal((true, 1), (Shown(screen, "_pauseMenuGroup"), _shown));

		Back();
		Assert.True(Shown(PopupManager.Instance, "_popupLevelQuitConfirm"));
		Back();
		// With a popup on top, back closes that popup rather than asking to quit the game, and the
		// pause menu stays.
		EngineLoop.Run(0.5f);
		Assert.Equal((false, false, true, 0), (Shown(PopupManager.Instance, "_popupLevelQuitConfirm"),
			Shown(PopupManager.Instance, "_popupQuitGame"), Shown(screen, "_pauseMenuGroup"), exits));
	}

	[Fact]
	public void GameScreenPausesTogglesAudioUndoesAndAsksBeforeLeavingForTheMenu()
	{
		UIGameScreenController screen = GameScreen();
		int undos = 0, exits = 0;
		screen.Undo += () => undos++;
		screen.ExitToMenu += () => exits++;
		// The undo button starts hidden, and building the screen logs the Game screen name to
		// analytics.
		Assert.Equal((false, false), (Get<UIElement>(screen, "_undoButton").Visible, Shown(screen, "_pauseMenuGroup")));
		Assert.Contains("screen name=Game", UnityAnalyticsService.Events);

		screen.OnPauseButtonClick();
		Assert.Equal((true, true, 1f, 1f), (Shown(screen, "_pauseOverlayGroup"), Shown(screen, "_pauseMenuGroup"),
			Get<UISprite>(screen, "_soundButtonIcon").alpha, Get<UISprite>(screen, "_musicButtonIcon").alpha));
		screen.OnSoundButtonClick();
		// A switched-off sound dims its icon to 0.2 alpha while the music icon stays at 1.
		Assert.Equal((false, 0.2f, 1f), (AudioManager.Instance.IsSoundEnabled(), Get<UISprite>(screen, "_soundButtonIcon").alpha, Get<UISprite>(screen, "_musicButtonIcon").alpha));
		screen.OnMusicButtonClick();
		Assert.Equal(0.2f, Get<UISprite>(screen, "_musicButtonIcon").alpha);
		screen.OnContinueButtonClick();
		EngineLoop.Run(0.5f);
		// Continue hides the pause group and overlay after the half-second hide.
		Assert.Equal((false, false, 1), (Shown(screen, "_pauseOverlayGroup"), Shown(screen, "_pauseMenuGroup"), _hidden));

		screen.OnUndoButtonClick();
		screen.OnMenuButtonClick();
		// Undo raises its event directly, but Menu only opens the quit confirmation without
		// exiting.
		Assert.Equal((1, 0), (undos, exits));
		Get<PopupLevelQuitConfirm>(PopupManager.Instance, "_popupLevelQuitConfirm").OnYesButtonClick();
		Assert.Equal(1, exits);
	}

	[Fact]
	public void RestartAsksThenReloadsTheSceneOnlyOnceTheScreenHasHidden()
	{
		UIGameScreenController screen = GameScreen();
		screen.OnRestartButtonClick();
		Get<PopupRestartConfirm>(PopupManager.Instance, "_restartConfirm").OnYesButtonClick();
		// The scene is not reloaded in the same step; the permanent group is shown while the
		// screen hides.
		EngineLoop.Step();
		Assert.Equal(new[] { "Game" }, Application.LoadedLevels);
		Assert.True(Shown(screen, "_permanentGroup"));
		EngineLoop.Run(0.5f);
		// Half a second later, once the screen has hidden, the Game scene is loaded a second time.
		Assert.Equal(new[] { "Game", "Game" }, Application.LoadedLevels);
	}

	[Fact]
	public void HintYesPaysTheHintPriceAndRaisesUseHintOrOffersCoinsWhenShort()
	{
		UIGameScreenController screen = GameScreen();
		int hints = 0;
		screen.UseHint += () => hints++;
		Wallet wallet = PlayerDataManager.Instance.Wallet;
		int balance = wallet.Coins;
		LockedPacksManager.Instance.Init();
		// The remote data sets the hint price to 15, which the popup shows and charges.
		HeyzapAds.DeliverRemoteData("{\"hint_price\": 15}");
		HeyzapAds.DeliverNetworkCallback(HeyzapAds.Network.HEYZAP, HeyzapAds.NetworkCallback.INITIALIZED);
		PopupHintUseConfirm popup = Get<PopupHintUseConfirm>(PopupManager.Instance, "_popupHintUseConfirm");
		screen.OnHintButtonClick();
		Assert.Equal(("Price: 15", "Your coins: " + balance),
			(Get<UILabel>(popup, "_priceLabel").text, Get<UILabel>(popup, "_balanceLabel").text));
		popup.OnYesButtonClick();
		// Yes takes the price from the wallet and raises UseHint once.
		Assert.Equal((1, balance - 15), (hints, wallet.Coins));

		EngineLoop.Run(0.5f);
		wallet.UseCoins(wallet.Coins);
		screen.OnHintButtonClick();
		popup.OnYesButtonClick();
		EngineLoop.Run(0.5f);
		// With an empty wallet, Yes raises no hint and shows the not enough coins popup.
		Assert.Equal((1, true), (hints, Shown(PopupManager.Instance, "_popupNotEnoughCoins")));
	}

	[Fact]
	public void CompletionShowsTheResultThenTheSharingTutorialOnceAndNeedsNoQuitQuestion()
	{
		UIGameScreenController screen = GameScreen();
		int exits = 0;
		screen.ExitToMenu += () => exits++;
		UIElement undo = Get<UIElement>(screen, "_undoButton");
		screen.ShowHintsButton();
		// ShowHintsButton shows the undo button during play.
		Assert.True(undo.Visible);

		screen.ShowPuzzleCompletionScreen(75, 2, 1200, 9, "Cube", null);
		screen.ShowHintsButton();
		UIPuzzleCompleteGroup group = Get<UIPuzzleCompleteGroup>(screen, "_puzzleCompleteGroup");
		// 75 seconds shows as "1:15"; after completion ShowHintsButton leaves the undo button
		// hidden.
		Assert.Equal(("1:15", "1200", "9", "Cube", false), (Get<UILabel>(group, "_timeLabel").text,
			Get<UILabel>(group, "_scoreLabel").text, Get<UILabel>(group, "_rotationsLabel").text, Get<UILabel>(group, "_levelNameLabel").text, undo.Visible));
		// Two stars earned: the first two of the four sprites are at full alpha and the rest at
		// 0.2.
		Assert.Equal(new[] { 1f, 1f, 0.2f, 0.2f }, Array.ConvertAll(Get<UISprite[]>(group, "_stars"), s => s.alpha));

		UIElement tutorial = Get<UIElement[]>(Get<UITutorialGroup>(screen, "_tutorialGroup"), "_tutorials")[3];
		EngineLoop.Run(2.9f);
		Assert.False(tutorial.Visible);
		EngineLoop.Run(0.2f);
		// The sharing tutorial, index 3, appears about three seconds after completion and hides
		// about three seconds later.
		Assert.True(tutorial.Visible);
		EngineLoop.Run(3f);
		Assert.False(tutorial.Visible);
		// Once shown, the sharing suggestion is not asked for again.
		Assert.False(TutorialManager.Instance.DisplaySharingSuggestion());

		screen.OnMenuButtonClick();
		// After completion, Menu exits at once without a quit confirmation.
		Assert.Equal((1, false), (exits, Shown(PopupManager.Instance, "_popupLevelQuitConfirm")));
	}

	[Fact]
	public void NextLevelWaitsForTheAdThenTheRatePopupBeforeGoingOn()
	{
		UIGameScreenController screen = GameScreen();
		int next = 0;
		screen.ShowPuzzleCompletionScreen(60, 3, 100, 5, "L", () => next++);
		screen.OnNextLevelButtonClick();
		// The first completion goes on without waiting for an ad.
		Assert.Equal(1, next);

		for (int i = 0; i < 2; i++)
			PlayerDataManager.Instance.CompleteLevel(1, 0, 10f, new List<int>(), 5, 1, false);
		screen.OnNextLevelButtonClick();
		screen.OnNextLevelButtonClick();
		// After two more completions, Next waits for the interstitial, shows the processing popup
		// and does not go on even when clicked twice.
		Assert.Equal((1, true), (next, Shown(PopupManager.Instance, "_popupProcessing")));
		Assert.Single(HeyzapAds.Calls, "HZInterstitialAd.Show");
		HZInterstitialAd.DeliverDisplayState("hide", "");
		EngineLoop.Run(0.5f);
		// The ad's hide state lets the level go on and removes the processing popup.
		Assert.Equal((2, false), (next, Shown(PopupManager.Instance, "_popupProcessing")));

		for (int i = 0; i < 2; i++)
			PlayerDataManager.Instance.CompleteLevel(1, 0, 10f, new List<int>(), 5, 1, false);
		screen.OnNextLevelButtonClick();
		Get<PopupMessage>(PopupManager.Instance, "_popupMessage").OnConfirmButtonClick();
		EngineLoop.Run(0.5f);
		// Two more completions bring a message popup and then the rate popup, and Next still waits
		// for them.
		Assert.Equal(2, next);
		Get<PopupRateMe>(PopupManager.Instance, "_popupRateMe").OnRemindButtonClick();
		EngineLoop.Run(0.5f);
		// Answering the rate popup goes on without showing a second interstitial.
		Assert.Equal((3, 1), (next, HeyzapAds.Calls.FindAll(c => c == "HZInterstitialAd.Show").Count));
	}

	[Fact]
	public void RotationsLabelShowsTheCountAndShakesOnlyBelowThree()
	{
		UIGameScreenController screen = GameScreen();
		UILabel label = Get<UILabel>(screen, "_rotationsLabel");
		screen.SetRotationsNumber(2, false);
		Assert.Equal("2", label.text);
		EngineLoop.Run(1.2f);
		// A count below three leaves the label rotated after 1.2 s, which is the shake.
		Assert.NotEqual(0f, label.transform.localEulerAngles.z);
		UILabel hint = Get<UILabel>(screen, "_rotationsLabelHint");
		screen.SetRotationsNumber(5, true);
		EngineLoop.Run(1f);
		// Passing true fades the hint label in.
		Assert.True(hint.alpha > 0.9f);
		EngineLoop.Run(1.1f);
		// At five the shake stops and the label returns to an angle of 0.
		Assert.Equal(("5", 0f), (label.text, label.transform.localEulerAngles.z));
		EngineLoop.Run(1f);
		// The hint label fades out again within about three seconds.
		Assert.Equal(0f, hint.alpha, 2);
	}

	[Fact]
	public void ShareFlashesHidesTheUiSharesTheLocalisedMessageAndRestoresTheUi()
	{
		UIGameScreenController screen = GameScreen();
		Camera camera = Get<Camera>(screen, "_nguiCamera");
		screen.OnShareButtonClick();
		// The second click during the share is ignored: one share and one splash.
		screen.OnShareButtonClick();
		Assert.Equal(0.8f, Get<UISprite>(screen, "_photoSplash").alpha);
		EngineLoop.Run(1.1f);
		// The UI camera is off while the share is made, so the UI is left out of the picture.
		Assert.False(camera.enabled);
		// The message comes from the localised text followed by the short share URL.
		Assert.Equal("I solved this puzzle. Can you? " + GlobalSettings.Instance.ShareURLShort, Assert.Single(SPAndroidShare.Shares).message);
		EngineLoop.Run(0.5f);
		// Afterwards the camera is back on and the splash has faded out.
		Assert.Equal((true, 0f), (camera.enabled, Get<UISprite>(screen, "_photoSplash").alpha));
	}
}
