/*
 * Holds the game's configuration as one lazily created shared object: starting balance, prices and
 * coin pack sizes, rewards, ad and purchase switches, links, version and data-source choices. The
 * constructor fills in plain defaults, then SetupDefaultBuild sets version, save file and
 * rate-popup timing, and then one platform method overwrites fields and picks which API each
 * APIManager service uses. Because these setup steps also configure RateMeController and
 * APIManager, the first read of Instance has effects beyond this class. The public Set methods let
 * other code replace prices and rewards after construction.
 */
using System;
using UnityEngine;
using UnityEngine.CrashLog;
using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Data;
using Tortavel.Kubiko.Data.GameData;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.UserInterface.Popups;

namespace Tortavel.Kubiko.Settings
{
	public class GlobalSettings
	{
		public static int MORE_GAMES_ID = 999;
		public static int MORE_LEVELS_ID = 998;
		
		
		private int _startCoinsBalance;


		// IAP and WEB
		private bool _IAPEnabled;
		/// <summary>
		/// Like _IAPEnabled, these hold constructor defaults that the platform setup methods may
		/// overwrite.
		/// </summary>
		private bool _giftAppEnabled;
		private bool _adsEnabled;
		private bool _useAPIForMoreGames;

		// INTERSTITIAL ADS
		private int	_interstitialsLevelsInterval;

		// SOCIAL
		private SharingReward _rewardForSharingTheGame;
		private SharingReward _rewardForSharingTheLevel;

		// HINT
		private float _delayBeforeHintSuggestionIsDisplayed;

		// CONTACT US
		private ContactLink _contactLink;

		// SUPPORT
		private ContactLink _supportLink;

		// CONTACTS
		private string _storeURL;
		private string _shareURL;
		private string _shareURLShort;
		private string _gameSiteURL;
		private string _logoURL;
		private string _moreGamesURL;
		private string _twitterURL;
		private string _facebookURL;


		private int _coinsRewardForRating;


		// DEVELOPMENT BUILD
		private bool _developmentBuild;


		private bool _demoBuild;

		private int _coinsRewardForVideo;

		/// <summary>
		/// Chooses which platform setup method the constructor runs.
		/// </summary>
		private BuildType _build;

		// DB
		private GameDataSourceType _gameDataSource;
		private PlayerDataSourceType _playerDataSource;

		// VERSION
		private string _version;
		private int _buildNumber;

		// SAVE FILE
		private string _saveGameFilename;


		/// <summary>
		/// These defaults stay in force until the matching Set method is called.
		/// </summary>
		private float _supersonicChance = 0.5f;

		private int _hintPrice = 10;

		private int _smallCoinsPack = 300;
		private int _mediumCoinsPack = 1000;
		private int _bigCoinsPack = 10000;
		
		// API
		private APISettings _apiSettings;

		private bool _graphicsQualityHigh = true;

		/// <summary>
		/// Backing field for Instance; it stays null until the first read.
		/// </summary>
		private static GlobalSettings instance;

		/// <summary>
		/// The steps run in a fixed order: plain defaults, then SetupDefaultBuild, then one
		/// platform method. A field set in more than one place keeps the last value. For example,
		/// Google Play replaces _storeURL before it is passed to SetRateURL. Each construction
		/// selects the APIs again and calls CrashReporting.Init again.
		/// </summary>
		public GlobalSettings()
		{
			_startCoinsBalance = 50;

			_coinsRewardForRating = 100;

			_coinsRewardForVideo = 20;

			_graphicsQualityHigh = true;

			// SOCIAL
			_rewardForSharingTheGame.Currency = SocialSharingReward.None;
			_rewardForSharingTheGame.Amount = 30;
			_rewardForSharingTheLevel.Currency = SocialSharingReward.None;
			_rewardForSharingTheLevel.Amount = 2;

			// IAP AND WEB
			_IAPEnabled = true;
			_giftAppEnabled = true;
			_adsEnabled = false;
			_useAPIForMoreGames = false;

			// ADS
			_interstitialsLevelsInterval = 1;

			// HINT
			_delayBeforeHintSuggestionIsDisplayed = 35.0f;

			// CONTACT US
			_contactLink.type = ContactLinkType.Email;
			_contactLink.link = "support@puzzlestudio.example";

			// SUPPORT
			_supportLink.type = ContactLinkType.Email;
			_supportLink.link = "support@puzzlestudio.example";

			// CONTACTS
			_gameSiteURL = "http://www.puzzlegame.example";
			_storeURL = "https://itunes.apple.com/app/kubiko/id1008362582";
			_shareURL = "https://itunes.apple.com/app/kubiko/id1008362582";
			_shareURLShort = "http://bit.ly/kubikoapp";
			_logoURL = "http://www.puzzlegame.example/icons/icon_big.png";
			_moreGamesURL = "http://itunes.apple.com/app/blueprint-3d/id456244246";
			_twitterURL = "http://www.puzzlegame.example/twitter";
			_facebookURL = "http://www.puzzlegame.example/facebook";

			// DEVELOPMENT BUILD
			_developmentBuild = false;
			_demoBuild = false;

			// API
			_apiSettings = new APISettings();

			// OPEN FULL VERSION DURING DEVELOPMENT
			if (_demoBuild)
				_startCoinsBalance = 90000;


			// CHECK PLATFORM SPECIFIC THINGS HERE
			_build = BuildType.GooglePlay;

			// This must run before CrashReporting.Init below, because it sets _version and
			// _buildNumber, which FullVersion reads. Without it, FullVersion would yield "v (0)".
			SetupDefaultBuild();

			// Only the Generic and default branches leave this label unchanged.
			string platform = "Unity Editor";
			// START WITH DEFAULT IMPLEMENTATION
			switch (_build)
			{
				case BuildType.GooglePlay:
					{
						platform = "Google Play";
						SetupGooglePlayBuild();
						break;
					}
				case BuildType.iOSAppStoreFree:
					{
						platform = "iOS";
						SetupIOSAppStoreFreeBuild();
						break;
					}
				// Any BuildType value not listed here falls through to the generic setup.
				default:
				case BuildType.Generic:
					{
						SetupGenericBuild();
						break;
					}
			}

			// FullVersion is "v1.2.2 (545)" with the default build's values, and it is reported
			// together with the platform label chosen above.
			CrashReporting.Init("YOUR_CRASH_REPORTING_APP_ID", FullVersion, platform);
		}

		public void Init()
		{


		}

		/// <summary>
		/// Applies values shared by every build type before the platform method, which may
		/// overwrite some of them. The same file name serves the local save file and the iCloud
		/// copy. The rate popup then needs 4 registered events and more than one day since the
		/// stored date; the iOS and Google Play setups set the event count again.
		/// </summary>
		void SetupDefaultBuild()
		{
			// DB
			_gameDataSource = GameDataSourceType.SQLite;
			_playerDataSource = PlayerDataSourceType.SerializedFile;

			// VERSION
			_version = "1.2.2";
			_buildNumber = 545;

			// SAVE FILE
			_saveGameFilename = "kubiko_100a.kub";

			_apiSettings.SetiCloudFilename("kubiko_100a.kub");

			// RATE POPUP SETTINGS
			RateMeController.Instance.SetEventsDelay(4);
			RateMeController.Instance.SetDisplayDelay(TimeSpan.FromDays(1));
		}

		/// <summary>
		/// Sharing can select Facebook, Twitter and Email, and the store takes only the first
		/// listed API. Score, Sync and Analytics get default(APIs), the enum's zero value. IAP, ads
		/// and URL fields keep their constructor defaults.
		/// </summary>
		void SetupGenericBuild()
		{
			_apiSettings.SetTwitter("none", "none");

			APIManager.Instance.Social.UseAPI (MultipleAPIUseMode.Select, APIs.Facebook, APIs.Twitter, APIs.Email);
			APIManager.Instance.Store.UseAPI (MultipleAPIUseMode.OnlyFirst, APIs.Generic, APIs.AppleStoreKit);
			APIManager.Instance.Score.UseAPI (MultipleAPIUseMode.OnlyFirst, default(APIs));
			APIManager.Instance.Sync.UseAPI (MultipleAPIUseMode.OnlyFirst, default(APIs));
			APIManager.Instance.Analytics.UseAPI (MultipleAPIUseMode.OnlyFirst, default(APIs));

			RateMeController.Instance.SetRateURL(_storeURL);
		}
		
		/// <summary>
		/// Ads are enabled only outside demo builds, and demo builds raise the rate-popup event
		/// threshold from 4 to 100. _storeURL is set before SetRateURL so the popup opens this
		/// link.
		/// </summary>
		void SetupIOSAppStoreFreeBuild()
		{
			_IAPEnabled = true;
			_giftAppEnabled = true;
			_adsEnabled = !_demoBuild;
			_useAPIForMoreGames = true;
			
			_storeURL = "https://itunes.apple.com/app/kubiko/id1008362582";
			_moreGamesURL = "http://itunes.apple.com/app/blueprint-3d/id456244246";
			
			APIManager.Instance.Social.UseAPI (MultipleAPIUseMode.Select, APIs.Email);
			APIManager.Instance.Store.UseAPI (MultipleAPIUseMode.OnlyFirst, APIs.AppleStoreKit);
			APIManager.Instance.Score.UseAPI (MultipleAPIUseMode.OnlyFirst, APIs.AppleGameCenter);
			APIManager.Instance.Sync.UseAPI (MultipleAPIUseMode.OnlyFirst, APIs.AppleICloud);
			APIManager.Instance.Analytics.UseAPI (MultipleAPIUseMode.OnlyFirst, APIs.UnityAnalytics);
			APIManager.Instance.AdsMediation.UseAPI (MultipleAPIUseMode.OnlyFirst, APIs.HeyZap);

			RateMeController.Instance.SetRateURL(_storeURL);
			RateMeController.Instance.SetEventsDelay(!_demoBuild ? 4 : 100);
		}

		/// <summary>
		/// Unlike the iOS setup, this one enables ads regardless of _demoBuild, turns off the
		/// gift-app option and starts with low graphics quality. The store and share links are
		/// replaced before SetRateURL reads _storeURL. Sync uses Select mode with Google game
		/// services, while Score uses OnlyFirst.
		/// </summary>
		void SetupGooglePlayBuild()
		{
            _graphicsQualityHigh = false;
			_IAPEnabled = true;
			_giftAppEnabled = false;
			_adsEnabled = true;
			_useAPIForMoreGames = true;

			_storeURL = "https://play.google.com/store/apps/details?id=com.tortavel.kubiko";
			_moreGamesURL = "https://play.google.com/store/apps/developer?id=Example+Developer";
			_shareURL = "https://play.google.com/store/apps/details?id=com.tortavel.kubiko";

            APIManager.Instance.Social.UseAPI (MultipleAPIUseMode.Select, APIs.Email);
            APIManager.Instance.Store.UseAPI (MultipleAPIUseMode.Select, APIs.UnityIAPs);
            APIManager.Instance.Score.UseAPI (MultipleAPIUseMode.OnlyFirst, APIs.GoogleGameServices);
            APIManager.Instance.Sync.UseAPI (MultipleAPIUseMode.Select, APIs.GoogleGameServices);
            APIManager.Instance.Analytics.UseAPI (MultipleAPIUseMode.OnlyFirst, APIs.UnityAnalytics);
            APIManager.Instance.AdsMediation.UseAPI (MultipleAPIUseMode.OnlyFirst, APIs.HeyZap);

			RateMeController.Instance.SetRateURL(_storeURL);
			RateMeController.Instance.SetEventsDelay(!_demoBuild ? 4 : 100);
        }

		/// <summary>
		/// This and the Set methods below replace constructor defaults at runtime, storing the
		/// value as given with no range or sign check.
		/// </summary>
		public void SetCoinsRewardForVideoAd(int coins)
		{
			_coinsRewardForVideo = coins;
		}

		public void SetCoinsRewardForRating(int coins)
		{
			_coinsRewardForRating = coins;
		}

		public void SetSmallCoinsPack(int coins)
		{
			_smallCoinsPack = coins;
		}

		public void SetMediumCoinsPack(int coins)
		{
			_mediumCoinsPack = coins;
		}

		public void SetBigCoinsPack(int coins)
		{
			_bigCoinsPack = coins;
		}

		/// <summary>
		/// No clamping is done, so a value outside 0 to 1 is kept exactly as passed.
		/// </summary>
		public void SetSupersonicChance(float chance)
		{
			_supersonicChance = chance;
		}

		public void SetHintPrice(int price)
		{
			_hintPrice = price;
		}

		public GameDataSourceType GameDataSource
		{
			get { return _gameDataSource; }
		}

		public PlayerDataSourceType PlayerDataSource
		{
			get { return _playerDataSource; }
		}

		/// <summary>
		/// Combines version and build number: _version "1.2.2" and _buildNumber 545 give "v1.2.2
		/// (545)".
		/// </summary>
		public string FullVersion
		{
			get { return "v" + _version + " (" + _buildNumber + ")"; }
		}

		public string GameVersion
		{
			get { return _version; }
		}

		public int BuildNumber
		{
			get { return _buildNumber; }
		}

		/// <summary>
		/// Decimal text of BuildNumber, such as "545".
		/// </summary>
		public string BuildNumberString
		{
			get { return BuildNumber.ToString(); }
		}

		public string SaveGameFilename
		{
			get { return _saveGameFilename; }
		}

		public bool DevelopmentBuild
		{
			get { return _developmentBuild; }
		}

		public BuildType BuildType
		{
			get { return _build; }
		}

		public float DelayBeforeHintSuggestionIsDisplayed
		{
			get { return _delayBeforeHintSuggestionIsDisplayed; }
		}

		public APISettings API
		{
			get { return _apiSettings; }
		}

		public SharingReward RewardForSharingTheGame
		{
			get { return _rewardForSharingTheGame; }
		}

		public SharingReward RewardForSharingTheLevel
		{
			get { return _rewardForSharingTheLevel; }
		}

		public int StartCoinsBalance
		{
			get { return _startCoinsBalance; }
		}

		public ContactLink ContactsLink
		{
			get { return _contactLink; }
		}

		public ContactLink SupportLink
		{
			get { return _supportLink; }
		}

		public string GameSiteURL
		{
			get { return _gameSiteURL; }
		}
		
		public string StoreURL
		{
			get { return _storeURL; }
		}

		public string ShareURL
		{
			get { return _shareURL; }
		}

		public string ShareURLShort
		{
			get { return _shareURLShort; }
		}

		public string LogoURL
		{
			get { return _logoURL; }
		}

		public string MoreGamesURL
		{
			get { return _moreGamesURL; }
		}

		public string TwitterURL
		{
			get { return _twitterURL; }
		}
		
		public string FacebookURL
		{
			get { return _facebookURL; }
		}

		public bool IAPEnabled
		{
			get { return _IAPEnabled; }
		}

		public bool GiftAppEnabled
		{
			get { return _giftAppEnabled; }
		}

		public bool AdsEnabled
		{
			get { return _adsEnabled; }
		}

		public int InterstitialsLevelsInterval
		{
			get { return _interstitialsLevelsInterval; }
		}

		public bool UseAPIForMoreGames
		{
			get { return _useAPIForMoreGames; }
		}

		public int CoinsRewardForRating
		{
			get { return _coinsRewardForRating; }
		}

		public int CoinsRewardForVideoAd
		{
			get { return _coinsRewardForVideo; } 
		}

		/// <summary>
		/// Fixed at 2, with no backing field or setter, unlike InterstitialsLevelsInterval.
		/// </summary>
		public int InterstitialsOffset
		{
			get { return 2; }
		}

		// PROGRESS ADS CHANCE TO BE SUPERSONIC
		public float SupersonicChance
		{
			get { return _supersonicChance; }		
		}

		public int HintPrice
		{
			get { return _hintPrice; }
		}

		public int SmallCoinsPack
		{
			get { return _smallCoinsPack; }
		}

		public int MediumCoinsPack
		{
			get { return _mediumCoinsPack; }
		}

		public int BigCoinsPack
		{
			get { return _bigCoinsPack; }
		}

		/// <summary>
		/// True by default; the Google Play setup sets it to false, and SetGraphicsQuality can
		/// change it later.
		/// </summary>
		public bool GraphicsQualityHigh
		{
			get { return _graphicsQualityHigh; }	
		}

		public void SetGraphicsQuality(bool high)
		{
			_graphicsQualityHigh = high;
		}

		/// <summary>
		/// Creates the object on the first read and returns that same object afterwards. The first
		/// read runs the whole constructor, including API selection, rate-popup setup and crash
		/// reporting.
		/// </summary>
		public static GlobalSettings Instance
		{
			get 
			{ 
				if (instance == null)
				{
					instance = new GlobalSettings();	
				}

				return instance;
			}
		}
	}
}
