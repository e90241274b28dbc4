using System.Collections.Generic;
using UnityEngine;
using Tortavel.Kubiko;
using Tortavel.Kubiko.Audio;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.GameData.Models;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.Settings;
using Xunit;

public class LocalisationAndAudioTests : TestHost
{
	/// <summary>
	/// Builds a UILabel holding text and attaches a LocaliseLabel set to localise on its Start,
	/// using key as the word key. The empty resizeGameObjects array gives the resize step a list
	/// with nothing in it, so tests that do not resize need not set it.
	/// </summary>
	static LocaliseLabel Label(string name, string text, string key)
	{
		UILabel label = Create<UILabel>(name);
		label.text = text;
		LocaliseLabel localise = label.gameObject.AddComponent<LocaliseLabel>();
		localise.localiseOnStart = true;
		localise.wordKey = key;
		localise.resizeGameObjects = new GameObject[0];
		return localise;
	}

	static string Text(Component label) => label.GetComponent<UILabel>().text;

	/// <summary>
	/// Reads key from the General page unless a page is given, in whatever language was last
	/// chosen.
	/// </summary>
	static string Get(string key, LocalisationPages page = LocalisationPages.General) => LocalisationManager.Instance.Get(key, page);

	[Fact]
	public void GetReturnsTheCurrentLanguagesTextOrTheMissingMarker()
	{
		LocalisationManager.Instance.ChangeLanguage(LanguageCode.EN);
		Assert.Equal("Unlock now", Get("BUTTON_UNLOCK_NOW"));
		LocalisationManager.Instance.ChangeLanguage(LanguageCode.DE);
		Assert.Equal("Jetzt freischalten", Get("BUTTON_UNLOCK_NOW"));
		// An unknown key comes back as "{missing_" plus the key, not as null or an empty string.
		Assert.Equal("{missing_NO_SUCH_KEY}", Get("NO_SUCH_KEY"));
		// Pages are separate tables: a key present on General is missing when asked for on Popups.
		Assert.Equal("{missing_BUTTON_UNLOCK_NOW}", Get("BUTTON_UNLOCK_NOW", LocalisationPages.Popups));
	}

	[Fact]
	public void TextTableHoldsEveryKeyInEveryLanguage()
	{
		string[] general = { "MESSAGE_COINS_ADDED", "LABEL_UNLOCKS_IN", "BUTTON_UNLOCK_NOW" };
		string[] popups = { "POPUP_HINT_USE_HEADER", "POPUP_UNLOCK_PACK_HEADER", "POPUP_RATE_HEADER_REWARD", "POPUP_SHARE_GAME_SUBJECT",
			"POPUP_SHARE_GAME_MESSAGE", "POPUP_SHARE_LEVEL_SUBJECT", "POPUP_SHARE_LEVEL_MESSAGE" };
		List<AchievementData> achievements = GameDataManager.Instance.GetAllAchievements();
		Assert.NotEmpty(achievements);
		// Walks every LanguageCode value, so adding a language without filling these keys fails
		// this test.
		foreach (LanguageCode language in System.Enum.GetValues<LanguageCode>())
		{
			LocalisationManager.Instance.ChangeLanguage(language);
			List<string> texts = new List<string>();
			foreach (string key in general)
				texts.Add(Get(key));
			foreach (string key in popups)
				texts.Add(Get(key, LocalisationPages.Popups));
			foreach (AchievementData achievement in achievements)
				texts.AddRange(new[] { achievement.TitleLocalised, achievement.DescriptionLocalised, achievement.DescriptionUnlockedLocalised });
			// Achievement texts go through the same lookup, so a missing one also shows the
			// "{missing_" marker.
			Assert.DoesNotContain(texts, text => text.Contains("{missing_"));
			// These four texts are format strings, and every translation must keep its {0}
			// placeholder.
			Assert.All(new[] { Get("MESSAGE_COINS_ADDED"), Get("LABEL_UNLOCKS_IN"), Get("POPUP_RATE_HEADER_REWARD", LocalisationPages.Popups),
				Get("POPUP_SHARE_LEVEL_MESSAGE", LocalisationPages.Popups) }, text => Assert.Contains("{0}", text));
		}
	}

	[Fact]
	public void LocaliseLabelLocalisesOnStartFromKeyTextOrName()
	{
		LocalisationManager.Instance.ChangeLanguage(LanguageCode.EN);
		// byKey uses wordKey, byText falls back to the label's own text as the key, and byName
		// falls back to the GameObject's name when both are empty.
		LocaliseLabel byKey = Label("byKey", "", "BUTTON_UNLOCK_NOW");
		LocaliseLabel byText = Label("byText", "BUTTON_UNLOCK_NOW", null);
		LocaliseLabel byName = Label("BUTTON_UNLOCK_NOW", "", null);
		LocaliseLabel byBuild = Label("byBuild", "", "BUTTON_UNLOCK_NOW");
		// The entry for the running build type decides the key over wordKey; the assert expects
		// LABEL_UNLOCKS_IN's text, not the Generic entry's.
		byBuild.customKeys = new[] {
			new BPLocaliseBuildTypeSpecificKey { buildType = BuildType.Generic, customKey = "MESSAGE_COINS_ADDED" },
			new BPLocaliseBuildTypeSpecificKey { buildType = GlobalSettings.Instance.BuildType, customKey = "LABEL_UNLOCKS_IN" } };
		LocaliseLabel custom = Label("custom", "", "NO_SUCH_KEY");
		custom.customLocalisationMissingString = "-";
		LocaliseLabel idle = Label("idle", "", "BUTTON_UNLOCK_NOW");
		idle.localiseOnStart = false;

		// One engine step runs Start on every new component, which is when localiseOnStart labels
		// fetch their text.
		EngineLoop.Step();

		Assert.Equal("Unlock now", Text(byKey));
		Assert.Equal("Unlock now", Text(byText));
		Assert.Equal("Unlock now", Text(byName));
		Assert.Equal("Unlocks in {0} days", Text(byBuild));
		// customLocalisationMissingString replaces the "{missing_NO_SUCH_KEY}" marker.
		Assert.Equal("-", Text(custom));
		// With localiseOnStart off, nothing is fetched and the empty text stays.
		Assert.Equal("", Text(idle));
	}

	[Fact]
	public void LocaliseLabelFitsItsWidthFromItsOriginalScaleAndResizesObjectsGrowingOrWhenAskedShrinking()
	{
		LocalisationManager.Instance.ChangeLanguage(LanguageCode.EN);
		LocaliseLabel localise = Label("label", "", "POPUP_UNLOCK_PACK_HEADER");
		UILabel label = localise.GetComponent<UILabel>();
		// Character width 10 makes each measured text ten times its length, and the starting width
		// 100 is the baseline that the resize objects grow from.
		label.width = 100;
		label.characterWidth = 10;
		localise.page = LocalisationPages.Popups;
		localise.fitIntoWidth = true;
		localise.widthToFitInto = 105;
		localise.resizeObjects = true;
		GameObject one = new GameObject("one"), many = new GameObject("many");
		localise.resizeGameObject = one;
		localise.resizeGameObjects = new[] { many };

		// "Unlock this pack now?" is 210 wide: scaled by 105/210, objects grow by 110.
		localise.Localize(LocalisationManager.Instance);
		// The scale is widthToFitInto / text width, 105 / 210; resize objects start at scale 1 and
		// gain 210 - 100.
		Assert.Equal(0.5f, label.transform.localScale.x, 3);
		Assert.Equal(111f, one.transform.localScale.x, 3);
		Assert.Equal(111f, many.transform.localScale.x, 3);

		// Fitted from the original scale each time: German is 320 wide, then English again.
		LocalisationManager.Instance.ChangeLanguage(LanguageCode.DE);
		localise.Localize(LocalisationManager.Instance);
		// German "Jetzt freischalten dieses Paket?"-length text measures 320, so 105 / 320; it is
		// not computed from the previous 0.5.
		Assert.Equal(105f / 320f, label.transform.localScale.x, 3);
		LocalisationManager.Instance.ChangeLanguage(LanguageCode.EN);
		localise.Localize(LocalisationManager.Instance);
		Assert.Equal(0.5f, label.transform.localScale.x, 3);

		// "{0} coins" is 90 wide, 10 less than at first: kept, then shrunk when asked.
		localise.wordKey = "POPUP_SHOP_COINS";
		localise.Localize(LocalisationManager.Instance);
		// Growth only: a narrower text leaves the objects at their earlier 111.
		Assert.Equal(111f, one.transform.localScale.x, 3);
		localise.resizeGameObjectBothWay = true;
		localise.Localize(LocalisationManager.Instance);
		// With resizeGameObjectBothWay the objects follow the difference both ways from their
		// original scale: 1 + (90 - 100) = -9.
		Assert.Equal(-9f, one.transform.localScale.x, 3);
		Assert.Equal(-9f, many.transform.localScale.x, 3);
		// At 90 the text fits inside 105, so the label keeps its unscaled width.
		Assert.Equal(1f, label.transform.localScale.x, 3);

		// An empty scene text measures 0, so the width is taken again later; the scale is not.
		LocaliseLabel empty = Label("empty", "", "BUTTON_UNLOCK_NOW");
		empty.GetComponent<UILabel>().characterWidth = 10;
		empty.GetComponent<UILabel>().text = "";
		empty.fitIntoWidth = true;
		empty.widthToFitInto = 80;
		foreach (LanguageCode code in new[] { LanguageCode.EN, LanguageCode.DE, LanguageCode.EN })
		{
			LocalisationManager.Instance.ChangeLanguage(code);
			empty.Localize(LocalisationManager.Instance);
			// English "Unlock now" measures 100, giving 80 / 100 = 0.8, and German measures 180,
			// giving 80 / 180; each pass rescales from the original scale.
			Assert.Equal(code == LanguageCode.DE ? 80f / 180f : 0.8f, empty.transform.localScale.x, 3);
		}
	}

	[Fact]
	public void ChangeLanguageRelocalisesLiveLabels()
	{
		// Changes the language through PlayerDataManager, which the asserts show also updates
		// LocalisationManager and existing labels.
		PlayerDataManager.Instance.ChangeLanguage(LanguageCode.EN);
		LocaliseLabel live = Label("live", "BUTTON_UNLOCK_NOW", null);
		LocaliseLabel hidden = Label("hidden", "", "BUTTON_UNLOCK_NOW");
		EngineLoop.Step();
		// The hidden label is deactivated after its start step, so it already shows English but
		// will miss the change.
		hidden.gameObject.SetActive(false);

		PlayerDataManager.Instance.ChangeLanguage(LanguageCode.DE);

		Assert.Equal("Jetzt freischalten", Text(live));
		// Only active labels are relocalised; the inactive one keeps its old English text.
		Assert.Equal("Unlock now", Text(hidden));
	}

	[Fact]
	public void TogglesFlipRaiseAndStoreTheStateAndNoClickSoundPlaysWhileSoundIsOff()
	{
		PlayerDataManager data = PlayerDataManager.Instance;
		AudioManager audio = AudioManager.Instance;
		// Each list records the state values raised by the matching AudioManager event, one entry
		// per toggle.
		List<bool> sound = new List<bool>(), music = new List<bool>();
		audio.soundStateUpdate += sound.Add;
		audio.musicStateUpdate += music.Add;
		ButtonSound button = Create<ButtonSound>();
		button.defaultSound = SoundType.ButtonClick;

		audio.ToggleSound();
		// Toggling sound off leaves music on and stores the sound state in the player data.
		Assert.False(audio.IsSoundEnabled());
		Assert.True(audio.IsMusicEnabled());
		Assert.False(data.GetSoundState());
		button.gameObject.SendMessage("OnClick", null);
		// The click reaches ButtonSound while sound is off, yet no clip is played.
		Assert.Empty(AudioSource.PlayedClips);

		audio.ToggleMusic();
		Assert.False(audio.IsMusicEnabled());
		Assert.False(data.GetMusicState());
		audio.ToggleSound();
		audio.ToggleMusic();
		// Two toggles of each switch raise false then true, so every toggle raises exactly one
		// event.
		Assert.Equal(new[] { false, true }, sound);
		Assert.Equal(new[] { false, true }, music);
		Assert.True(data.GetSoundState() && data.GetMusicState());
		button.gameObject.SendMessage("OnClick", null);
		// With sound back on, the same click plays one clip.
		Assert.Single(AudioSource.PlayedClips);
	}

	[Fact]
	public void ButtonSoundPlaysOnItsTriggerOnlyWhileEnabled()
	{
		ButtonSound button = Create<ButtonSound>();
		AudioClip own = AudioClip.Create("own", 1, 1, 44100, false);
		button.audioClip = own;
		// Each trigger pairs with the message it answers; press and release share OnPress and
		// differ by the bool, and hover in and out share OnHover.
		var events = new (UIPlaySound.Trigger trigger, string message, object value)[] {
			(UIPlaySound.Trigger.OnClick, "OnClick", null), (UIPlaySound.Trigger.OnPress, "OnPress", true),
			(UIPlaySound.Trigger.OnRelease, "OnPress", false), (UIPlaySound.Trigger.OnMouseOver, "OnHover", true),
			(UIPlaySound.Trigger.OnMouseOut, "OnHover", false) };
		foreach (var set in events)
		{
			button.trigger = set.trigger;
			// All five messages go to the button on each pass, and exactly one must play: the one
			// matching the set trigger.
			foreach (var sent in events)
				button.gameObject.SendMessage(sent.message, sent.value);
			Assert.Equal(new[] { own }, AudioSource.PlayedClips);
			// PlayedClips keeps its entries across sends, so it is emptied before the next
			// trigger.
			AudioSource.PlayedClips.Clear();
		}

		button.trigger = UIPlaySound.Trigger.OnClick;
		button.defaultSound = SoundType.ButtonClick;
		button.gameObject.SendMessage("OnClick", null);
		// Once defaultSound is set, the click plays SoundsManager's ButtonClick clip rather than
		// the assigned own clip.
		Assert.Equal(new[] { SoundsManager.Instance.GetAudioClip(SoundType.ButtonClick, false) }, AudioSource.PlayedClips);
		button.enabled = false;
		button.gameObject.SendMessage("OnClick", null);
		// A disabled ButtonSound ignores the click, so the single earlier clip stays the only one.
		Assert.Single(AudioSource.PlayedClips);
	}
}
