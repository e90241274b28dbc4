/*
 * Tests home-screen components one at a time: the main menu, credits, language choice, page dots,
 * voxel icons, level pack buttons, the offerwall wrapper and the screenshot share. Each test
 * creates the component, fills the serialized fields its scene would set by calling Set, and calls
 * Init before showing it. Engine time is passed with EngineLoop.Run or Step, or with the
 * component's own Cycle, and clicks are made by calling the handlers or by sending messages. The
 * results are read from the components' widgets and from the lists the service classes record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using DarkTonic.MasterAudio;
using Heyzap;
using StuckPixel;
using Tortavel.ToolKit.UserInterface;
using Tortavel.Kubiko;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Audio;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.Helpers;
using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.UserInterface.Home;
using Tortavel.Kubiko.UserInterface.Home.Elements;
using Tortavel.Kubiko.UserInterface.Home.Groups;
using Tortavel.Kubiko.UserInterface.Popups;

/// <summary>
/// The home screen's parts, credits, language choice, offerwall and screenshot share, set up as
/// their scene would and driven as NGUI and the engine would.
/// </summary>
public class HomeScreenTests : TestHost
{
	static T Child<T>(Component parent) where T : Component
	{
		// The created component is placed under the parent's transform, so the parent finds it
		// among its children, as dots and icons are found below.
		T child = Create<T>();
		child.transform.parent = parent.transform;
		return child;
	}

	[Fact]
	public void MainMenuLogsItselfShowsGoogleIconsAndRefreshesSignInEveryTwoSeconds()
	{
		GlobalSettings settings = GlobalSettings.Instance;
		UIMainMenuGroup menu = Create<UIMainMenuGroup>();
		GameObject play = new GameObject("Play");
		// Every field the menu reads is filled before Init is called.
		Set(menu, "_playButton", play);
		Dictionary<string, UISprite> sprites = new Dictionary<string, UISprite>();
		foreach (string field in new[] { "_defaultAchievementIcon", "_googleAchievementsIcon", "_defaultLeaderboardIcon", "_googleLeaderboardIcon", "_defaultSyncIcon", "_googleSyncIcon", "_syncButton", "_googlePlusSprite" })
			Set(menu, field, sprites[field] = Create<UISprite>(field));
		BoxCollider2D sync = Create<BoxCollider2D>(), signIn = Create<BoxCollider2D>();
		Set(menu, "_syncButtonCollider", sync);
		Set(menu, "_googlePlusButtonCollider", signIn);
		// The tuple holds: sign-in sprite shown, sign-in collider on, sync button alpha, and sync
		// collider on.
		Func<(bool, bool, float, bool)> buttons = () => (sprites["_googlePlusSprite"].enabled, signIn.enabled, sprites["_syncButton"].alpha, sync.enabled);
		menu.Init();
		// Play is turned off here so that the test can see Show turn it back on.
		play.SetActive(false);

		menu.Show();
		Assert.Equal(new[] { "screen name=Menu" }, UnityAnalyticsService.Events);
		Assert.True(play.activeSelf);
		// In a Google Play build only the Google icons are shown: for each pair, the default icon
		// is off and the Google one is on.
		Assert.Equal(new[] { false, true, false, true, false, true }, new[] { "_defaultAchievementIcon", "_googleAchievementsIcon", "_defaultLeaderboardIcon", "_googleLeaderboardIcon", "_defaultSyncIcon", "_googleSyncIcon" }.Select(f => sprites[f].enabled));
		// Shown as signed in until the first refresh; the Google Play stand-in is signed out.
		Assert.Equal((false, false, 1f, true), buttons());
		// The first refresh, after 0.1 s, finds the player signed out. Sign-in becomes usable, and
		// sync fades to alpha 0 with its collider off.
		menu.Cycle(0.1f);
		Assert.Equal((true, true, 0f, false), buttons());
		menu.Show();
		// After another Show the buttons look signed in again, and no refresh comes in 1.5 s. It
		// comes at 1.5 + 0.6 = 2.1 s.
		menu.Cycle(1.5f);
		Assert.Equal((false, false, 1f, true), buttons());
		menu.Cycle(0.6f);
		Assert.Equal((true, true, 0f, false), buttons());
		// The host signs the player in, then out: sync, then sign-in, at the next refresh.
		GoogleGameServicesWrapper.Instance.SignedIn = true;
		// 1.9 s is short of the two-second refresh, so the sign-in is seen only after another 0.2
		// s.
		menu.Cycle(1.9f);
		Assert.Equal((true, true, 0f, false), buttons());
		menu.Cycle(0.2f);
		Assert.Equal((false, false, 1f, true), buttons());
		GoogleGameServicesWrapper.Instance.SignedIn = false;
		menu.Cycle(2.1f);
		Assert.Equal((true, true, 0f, false), buttons());

		menu.Hide();
		Assert.False(play.activeSelf);
	}

	[Fact]
	public void CreditsShowTheVersionOpenTheContactsCloseOnceAndOpenTheTestSuiteOnTheFifthTap()
	{
		UICreditsGroup credits = Create<UICreditsGroup>();
		UILabel version = Create<UILabel>();
		Set(credits, "_versionLabel", version);
		int closed = 0;
		credits.Init();

		credits.Show(() => closed++);
		// The label shows the build version that crash reporting also reports.
		Assert.Equal("v1.2.2 (545)", version.text);
		credits.OnContactButtonClick();
		EtceteraAndroid.Mail mail = Assert.Single(EtceteraAndroid.Mails);
		Assert.Equal("support@puzzlestudio.example", mail.toAddress);
		credits.OnFacebookButtonClick();
		credits.OnTwitterButtonClick();
		Assert.Equal(new[] { "http://www.puzzlegame.example/facebook", "http://www.puzzlegame.example/twitter" }, Application.OpenedURLs);

		// Taps 1 to 4 do nothing. Of the ten taps in all, the 5th and the 10th each open the
		// mediation test suite, which gives two calls.
		for (int i = 0; i < 4; i++)
			credits.OnMyNameButtonClick();
		Assert.DoesNotContain("ShowMediationTestSuite", HeyzapAds.Calls);
		for (int i = 0; i < 6; i++)
			credits.OnMyNameButtonClick();
		Assert.Equal(2, HeyzapAds.Calls.Count(c => c == "ShowMediationTestSuite"));

		credits.OnBackButtonClick();
		// The second back tap does not call the close handler again.
		credits.OnBackButtonClick();
		Assert.Equal(1, closed);
	}

	[Fact]
	public void EachLanguageButtonPassesItsCodeAndBackClearsBothHandlers()
	{
		GlobalSettings settings = GlobalSettings.Instance;
		UILocalisationGroup group = Create<UILocalisationGroup>();
		List<LanguageCode> chosen = new List<LanguageCode>();
		int closed = 0;
		group.Init();
		group.Show(() => closed++, chosen.Add);

		LanguageCode[] codes = Enum.GetValues<LanguageCode>();
		foreach (LanguageCode code in codes)
			typeof(UILocalisationGroup).GetMethod("On" + code + "ButtonClick").Invoke(group, null);
		Assert.Equal(codes, chosen);
		// Each choice is logged with the code in lower case, in the same order as the clicks.
		Assert.Equal(codes.Select(c => "language_change language=" + c.ToString().ToLower()), UnityAnalyticsService.Events);

		group.OnBackButtonClick();
		// After back, a language tap reaches neither handler, so chosen keeps one entry per code.
		group.OnFRButtonClick();
		group.OnBackButtonClick();
		Assert.Equal(1, closed);
		Assert.Equal(codes.Length, chosen.Count);
	}

	[Fact]
	public void PageDotsKeepTheFirstPagesMarkTheCurrentOneSwooshOnChangeAndAskForAClickedPage()
	{
		UIPagesNavigation navigation = Create<UIPagesNavigation>();
		UIElement previous = Create<UIElement>(), next = Create<UIElement>();
		Set(navigation, "_previousPageButton", previous);
		Set(navigation, "_nextPageButton", next);
		List<UISprite> dots = new List<UISprite>();
		for (int i = 0; i < 4; i++)
		{
			UISprite dot = Child<UISprite>(navigation);
			dot.width = dot.height = 20;
			// Each dot gets the button script, which later passes an OnClick message on to the
			// navigation.
			dot.gameObject.AddComponent<UIPagesNavigationButton>();
			dots.Add(dot);
		}
		List<int> asked = new List<int>();
		navigation.OnShowPage += asked.Add;

		// With three pages, three dots are laid out 32 apart around 0 and the fourth dot is
		// hidden.
		navigation.Init(3, 0.5f);
		Assert.Equal(new[] { -32f, 0f, 32f }, dots.Take(3).Select(d => d.transform.localPosition.x));
		Assert.False(dots[3].gameObject.activeSelf);
		navigation.Show();
		navigation.ShowPage(0);
		// The first page shown plays no sound.
		Assert.Empty(MasterAudio.PlayedSounds);
		Assert.Equal((false, true), (previous.Visible, next.Visible));

		navigation.ShowPage(1);
		navigation.ShowPage(1);
		// A change of page plays one swoosh, and showing the page that is already current plays
		// nothing.
		Assert.Equal(new[] { "GUISwoosh" }, MasterAudio.PlayedSounds);
		Assert.Equal((true, true), (previous.Visible, next.Visible));
		EngineLoop.Run(0.6f);
		// After the 0.5 s transition, the current dot is 20 × 20 at full alpha and the others
		// shrink to 12 × 12 at half alpha.
		Assert.Equal((12, 12, 0.5f), (dots[0].width, dots[0].height, dots[0].alpha));
		Assert.Equal((20, 20, 1f), (dots[1].width, dots[1].height, dots[1].alpha));
		navigation.ShowPage(2);
		Assert.Equal((true, false), (previous.Visible, next.Visible));

		// Clicking a dot asks for its page through OnShowPage.
		dots[0].gameObject.SendMessage("OnClick", null);
		Assert.Equal(new[] { 0 }, asked);
	}

	[Fact]
	public void VoxelIconsSitAScreenApartPageOnlyWhileClosedAndComeFromTheirPrefab()
	{
		UIVoxelIconManager manager = Create<UIVoxelIconManager>();
		Transform container = new GameObject("Container").transform, anchor = new GameObject("Anchor").transform;
		Set(manager, "_container", container);
		Set(manager, "_verticalAnchor", anchor);
		for (int i = 0; i < 3; i++)
			Child<UIVoxelIcon>(container);
		Func<(int, float, float)> state = () => (manager.IconIndex, container.localPosition.x, anchor.localPosition.z);

		// Icons are spaced 100 apart, the width passed in, at x = 0, 100 and 200.
		manager.Init(100f);
		Assert.Equal(new[] { 0f, 100f, 200f }, container.Cast<Transform>().Select(t => t.localPosition.x));
		manager.ShowIcon(2);
		EngineLoop.Run(1.1f);
		// Showing icon 2 moves the container to -200 so that icon sits at 0.
		Assert.Equal((2, -200f, 0f), state());
		manager.OpenIcon();
		manager.ShowPreviousIcon();
		// While an icon is open, paging is ignored, even forced: the index stays 2 and the anchor
		// moves to z = 75.
		manager.ShowIcon(0, true);
		EngineLoop.Run(1.1f);
		Assert.Equal((2, -200f, 75f), state());
		// Closing lets paging work again and brings the anchor back to 0.
		manager.CloseIcon();
		manager.ShowPreviousIcon();
		EngineLoop.Run(1.1f);
		Assert.Equal((1, -100f, 0f), state());
		manager.ShowPreviousIcon();
		EngineLoop.Run(1.1f);
		Assert.Equal((0, 0f, 0f), state());

		GameObject prefab = new GameObject("Star");
		prefab.AddComponent<UIVoxelIcon>();
		Resources.Register("Prefabs/Icons/Star", prefab);
		// The prefab is loaded by the path "Prefabs/Icons/" plus the name. The new icon gets index
		// 3 and is placed at 3 × 100 = 300.
		Assert.Equal(3, manager.CreateIcon("Star"));
		Transform star = container.Cast<Transform>().Last();
		Assert.Equal(300f, star.localPosition.x);
		Assert.NotNull(star.GetComponent<UIVoxelIcon>());
	}

	[Fact]
	public void VoxelIconBobsAndAPressBouncesItWithoutBobbingFor300Milliseconds()
	{
		UIVoxelIcon icon = Create<UIVoxelIcon>();
		EngineLoop.Run(0.5f);
		float y = icon.transform.localPosition.y;
		// After 0.5 s the bob stands at sin(1) × 0.4, checked to three decimal places.
		Assert.Equal(Mathf.Sin(1f) * 0.4f, y, 3);

		icon.PlayPressAnimation();
		EngineLoop.Run(0.15f);
		// 0.15 s into the press, the icon sits 0.6 below where it was bobbing.
		Assert.Equal(y - 0.6f, icon.transform.localPosition.y, 3);
		EngineLoop.Run(0.2f);
		// By 0.35 s after the press its tween is gone, and the next step moves the icon again, so
		// bobbing has resumed.
		Assert.Null(icon.GetComponent<iTween>());
		y = icon.transform.localPosition.y;
		EngineLoop.Step();
		Assert.NotEqual(y, icon.transform.localPosition.y);
	}

	[Fact]
	public void LevelPackButtonShowsItsLockStateAndKeepsItsCollidersAligned()
	{
		UILevelPackButton pack = Create<UILevelPackButton>();
		UILabel label = Create<UILabel>(), progress = Create<UILabel>();
		UISprite body = Create<UISprite>();
		UIButton button = Create<UIButton>();
		BoxCollider2D box = pack.gameObject.AddComponent<BoxCollider2D>();
		CircleCollider2D circle = pack.gameObject.AddComponent<CircleCollider2D>();
		foreach ((string field, object value) in new (string, object)[] { ("_label", label), ("_progressLabel", progress), ("_bodySprite", body), ("_button", button), ("_mainCollider", box), ("_secondCollider", circle) })
			Set(pack, field, value);
		Func<(Color, Color, Color, Color, Color)> colors = () => (button.defaultColor, button.hover, button.pressed, body.color, label.color);
		pack.SetPackName("Basics");
		pack.SetProgress("3/10");

		pack.ChangeLockState(true);
		// Locked: white button and body, a black label that reads "Unlock now", and the progress
		// hidden.
		Assert.Equal((Color.white, Color.white, Color.white, Color.white, Color.black), colors());
		Assert.Equal(("Unlock now", false), (label.text, progress.enabled));
		pack.ChangeLockState(false);
		// Unlocked reverses the colours and brings back the pack name and progress.
		Assert.Equal((Color.black, Color.black, Color.black, Color.black, Color.white), colors());
		Assert.Equal(("Basics", "3/10", true), (label.text, progress.text, progress.enabled));

		circle.offset = new Vector2(0f, 7f);
		box.offset = new Vector2(15f, 2f);
		EngineLoop.Step();
		// After one step, the circle collider takes the box collider's x offset (15) and keeps its
		// own y offset (7).
		Assert.Equal((15f, 7f), (circle.offset.x, circle.offset.y));
	}

	[Fact]
	public void OfferwallStartsOnceAndForwardsPause()
	{
		// As in a new game process, the SDK has not been started (TestHost leaves static flags).
		typeof(SupersonicTempWrapper).GetField("_initialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);

		// The first wrapper starts the SDK and is destroyed. The second one must not start it
		// again, so start appears only once in the calls.
		SupersonicTempWrapper wrapper = Create<SupersonicTempWrapper>();
		EngineLoop.Step();
		UnityEngine.Object.Destroy(wrapper.gameObject);
		wrapper = Create<SupersonicTempWrapper>();
		EngineLoop.Step();
		Assert.True(SupersonicConfig.Instance.ClientSideCallbacks);
		// Pause and resume messages are passed on to the SDK as onPause and onResume, in that
		// order.
		wrapper.gameObject.SendMessage("OnApplicationPause", true);
		wrapper.gameObject.SendMessage("OnApplicationPause", false);
		Assert.Equal(new[] { "start", "reportAppStarted", "initOfferwall", "onPause", "onResume" }, Supersonic.Agent.Calls);
	}

	[Fact]
	public void ScreenshotIsSharedAfterTheCamerasNextRenderOnce()
	{
		AndroidScreenshot screenshot = Create<Camera>().gameObject.AddComponent<AndroidScreenshot>();
		EngineLoop.Step();
		screenshot.TakeAndShareScreenShot("Look");
		// Nothing is shared when the call is made; the share waits for the camera's next render.
		Assert.Empty(SPAndroidShare.Shares);
		EngineLoop.Step();
		EngineLoop.Step();
		// Two steps later there is exactly one share, carrying the message.
		SPAndroidShare.Share share = Assert.Single(SPAndroidShare.Shares);
		Assert.Equal("Look", share.message);
	}
}
