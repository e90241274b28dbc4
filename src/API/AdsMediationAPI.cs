using System;
using Heyzap;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.Settings;

namespace Tortavel.Kubiko.API
{
	/// <summary>
	/// Interstitials between levels and rewarded videos. A shown interstitial ends in
	/// InterstitialClosed, a video watched to the end in GrantReward.
	/// </summary>
	public class AdsMediationAPI : APIGroup
	{
		public event Action InterstitialClosed;
		public event Action GrantReward;

		private bool _showVideoWhenFetched;

		public AdsMediationAPI() : base(APIs.HeyZap)
		{
		}

		protected override void Use(APIs api)
		{
			HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
			HZInterstitialAd.SetDisplayListener(OnInterstitialState);
			HZIncentivizedAd.SetDisplayListener(OnVideoState);
			HZIncentivizedAd.Fetch();
		}

		/// <summary>
		/// The first ad comes after InterstitialsOffset completed levels, each later one after
		/// InterstitialsLevelsInterval more, while ads are on for the build and the player.
		/// </summary>
		public bool ShouldDisplayBetweenLevelAd()
		{
			if (!Uses(APIs.HeyZap) || !GlobalSettings.Instance.AdsEnabled || !PlayerDataManager.Instance.AdsEnabled)
				return false;
			int levels = PlayerDataManager.Instance.InterstitialsCounter == 0 ? GlobalSettings.Instance.InterstitialsOffset : GlobalSettings.Instance.InterstitialsLevelsInterval;
			return PlayerDataManager.Instance.GetInterstitialsEvents() >= levels;
		}

		public void ShowBetweenLevelAd()
		{
			PlayerDataManager.Instance.ResetIntersititalsEvents();
			PlayerDataManager.Instance.InterstitialsCounter++;
			PlayerDataManager.Instance.Save();
			HZInterstitialAd.Show();
		}

		/// <summary>
		/// Shows a video if one is ready; otherwise fetches one, shown once fetched when
		/// showWhenFetched is set.
		/// </summary>
		public void ShowRewardedVideo(string tag, bool showWhenFetched)
		{
			if (HZIncentivizedAd.IsAvailable())
			{
				HZIncentivizedAd.Show();
			}
			else
			{
				_showVideoWhenFetched = showWhenFetched;
				HZIncentivizedAd.Fetch();
			}
		}

		private void OnInterstitialState(string state, string tag)
		{
			if ((state == "hide" || state == "failed") && InterstitialClosed != null)
				InterstitialClosed();
		}

		private void OnVideoState(string state, string tag)
		{
			if (state == "incentivized_result_complete" && GrantReward != null)
				GrantReward();
			else if (state == "hide")
				HZIncentivizedAd.Fetch();
			else if (state == "available" && _showVideoWhenFetched)
			{
				_showVideoWhenFetched = false;
				HZIncentivizedAd.Show();
			}
		}
	}
}
