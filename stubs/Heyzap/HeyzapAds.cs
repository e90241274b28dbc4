// Stands in for the Heyzap ad mediation SDK. An ad service: what the game asks of it is recorded
// in HeyzapAds.Calls; what the ad network sends (its remote data, network callbacks and ad states)
// a host delivers through the Deliver methods.
using System.Collections.Generic;

namespace Heyzap
{
	public delegate void AdDisplayListener(string state, string tag);

	public class HeyzapAds
	{
		public delegate void NetworkCallbackListener(string network, string callback);

		public const int FLAG_NO_OPTIONS = 0;

		public static class Network
		{
			public const string HEYZAP = "heyzap";
		}

		public static class NetworkCallback
		{
			public const string INITIALIZED = "initialized";
		}

		/// <summary>
		/// What the game asked of the SDK, in order, e.g. "Start" or "HZInterstitialAd.Show".
		/// </summary>
		public static List<string> Calls = new List<string>();

		private static NetworkCallbackListener _networkCallbackListener;
		/// <summary>
		/// What the network sent, held in an instance so that a new run of the game starts without it.
		/// </summary>
		private static HeyzapAds _received;

		private string _remoteData = "{}";

		public static void Start(string publisherId, int options)
		{
			Calls.Add("Start");
		}

		public static void SetNetworkCallbackListener(NetworkCallbackListener listener)
		{
			_networkCallbackListener = listener;
		}

		/// <summary>
		/// The JSON the publisher set on the ad network's dashboard, "{}" until it arrives.
		/// </summary>
		public static string GetRemoteData()
		{
			return _received != null ? _received._remoteData : "{}";
		}

		public static void ShowMediationTestSuite()
		{
			Calls.Add("ShowMediationTestSuite");
		}

		/// <summary>
		/// For a host: the ad network sends its remote data.
		/// </summary>
		public static void DeliverRemoteData(string json)
		{
			_received = new HeyzapAds { _remoteData = json };
		}

		/// <summary>
		/// For a host: an ad network reports a callback, e.g. Network.HEYZAP with
		/// NetworkCallback.INITIALIZED.
		/// </summary>
		public static void DeliverNetworkCallback(string network, string callback)
		{
			if (_networkCallbackListener != null)
				_networkCallbackListener(network, callback);
		}
	}

	public static class HZInterstitialAd
	{
		private static AdDisplayListener _listener;

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			_listener = listener;
		}

		public static void Show()
		{
			HeyzapAds.Calls.Add("HZInterstitialAd.Show");
		}

		/// <summary>
		/// For a host: the ad reports a state, e.g. "show", "hide" or "failed".
		/// </summary>
		public static void DeliverDisplayState(string state, string tag)
		{
			if (_listener != null)
				_listener(state, tag);
		}
	}

	/// <summary>
	/// Rewarded videos: a video is available from its "available" state until it is shown.
	/// </summary>
	public class HZIncentivizedAd
	{
		private static AdDisplayListener _listener;
		private static HZIncentivizedAd _fetched;

		public static void SetDisplayListener(AdDisplayListener listener)
		{
			_listener = listener;
		}

		public static void Fetch()
		{
			HeyzapAds.Calls.Add("HZIncentivizedAd.Fetch");
		}

		public static bool IsAvailable()
		{
			return _fetched != null;
		}

		public static void Show()
		{
			HeyzapAds.Calls.Add("HZIncentivizedAd.Show");
			_fetched = null;
		}

		/// <summary>
		/// For a host: the video reports a state, e.g. "available", "hide" or
		/// "incentivized_result_complete".
		/// </summary>
		public static void DeliverDisplayState(string state, string tag)
		{
			if (state == "available")
				_fetched = new HZIncentivizedAd();
			if (_listener != null)
				_listener(state, tag);
		}
	}
}
