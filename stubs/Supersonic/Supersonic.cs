// Stands in for the Supersonic offerwall SDK. An ad service: what the game asks of it is recorded
// in Supersonic.Agent.Calls; the offerwall's availability and its callbacks come from the ad
// network, so a host sets and raises them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Supersonic
{
	private static Supersonic _agent;

	/// <summary>
	/// What the game asked of the SDK, in order, e.g. "start" or "showOfferwall".
	/// </summary>
	public List<string> Calls = new List<string>();

	/// <summary>
	/// For a host: whether the ad network has offers to show.
	/// </summary>
	public bool OfferwallAvailable;

	public static Supersonic Agent
	{
		get { return _agent ?? (_agent = new Supersonic()); }
	}

	public void start()
	{
		Calls.Add("start");
	}

	public void reportAppStarted()
	{
		Calls.Add("reportAppStarted");
	}

	public void initOfferwall(string appKey, string userId)
	{
		Calls.Add("initOfferwall");
	}

	public bool isOfferwallAvailable()
	{
		return OfferwallAvailable;
	}

	public void showOfferwall()
	{
		Calls.Add("showOfferwall");
	}

	public void onPause()
	{
		Calls.Add("onPause");
	}

	public void onResume()
	{
		Calls.Add("onResume");
	}
}

public class SupersonicConfig
{
	private static SupersonicConfig _instance;

	public bool ClientSideCallbacks;

	public static SupersonicConfig Instance
	{
		get { return _instance ?? (_instance = new SupersonicConfig()); }
	}

	public void setClientSideCallbacks(bool status)
	{
		ClientSideCallbacks = status;
	}
}

public class SupersonicError
{
}

/// <summary>
/// Raises the offerwall callbacks. The events are static, so any script can subscribe.
/// </summary>
public class SupersonicEvents : MonoBehaviour
{
	public static event Action onOfferwallInitSuccessEvent;
	public static event Action<SupersonicError> onOfferwallInitFailEvent;
	public static event Action onOfferwallOpenedEvent;
	public static event Action<SupersonicError> onOfferwallShowFailEvent;
	public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
	public static event Action<SupersonicError> onGetOfferwallCreditsFailEvent;
	public static event Action onOfferwallClosedEvent;

	/// <summary>
	/// For a host: the offerwall's server credits the user, e.g. with "credits" set to "100".
	/// </summary>
	public static void DeliverOfferwallAdCredited(Dictionary<string, object> credits)
	{
		if (onOfferwallAdCreditedEvent != null)
			onOfferwallAdCreditedEvent(credits);
	}
}
