using System;
using System.Collections.Generic;
using UnityEngine;
using Tortavel.ToolKit;

using Tortavel.Kubiko.Settings;
using Tortavel.Kubiko.Data.PlayerData;
using Tortavel.Kubiko.UserInterface.Popups;
using Tortavel.Kubiko.Localisation;

/// <summary>
/// SupersonicEvents on the same object raises the offerwall callbacks subscribed below.
/// </summary>
[RequireComponent(typeof(SupersonicEvents))]
public class SupersonicTempWrapper : MonoBehaviour {
    
    /// <summary>
    /// Static, so the SDK starts once per process even if this object is recreated.
    /// </summary>
    private static bool _initialized = false;

    private static SupersonicTempWrapper _instance;
    static SupersonicTempWrapper()
    {
    }

    /// <summary>
    /// Assigned in Start, so null before the first instance has started.
    /// </summary>
    public static SupersonicTempWrapper Instance
    {
        get
        {
            return _instance;
        }
    }

    public bool ShowOfferwall()
    {
        // The minimum of 0.0001 means a chance of 0 never shows; with 0.25 it shows about a
        // quarter of the time when available.
        if(Supersonic.Agent.isOfferwallAvailable() && UnityEngine.Random.Range(0.0001f, 1f) <= GlobalSettings.Instance.SupersonicChance)
        {
            Supersonic.Agent.showOfferwall();
            return true;
        }

        return false;
    }

    void Awake()
    {
        // A copy from the scene loaded again goes, so each credit is granted once.
        if (_instance != null)
        {
            Destroy(gameObject);
            return;
        }

        // Survives scene loads so callbacks and pause forwarding keep working.
        DontDestroyOnLoad(gameObject);
    }
    
    void Start ()
    {
        _instance = this;

        if (!_initialized)
        {
            Supersonic.Agent.start();

            // init events
            Supersonic.Agent.reportAppStarted();
            SupersonicConfig.Instance.setClientSideCallbacks(true);
            
            // user id
            string userId = SystemInfo.deviceUniqueIdentifier;
            // appKey
            string appKey = "YOUR_SUPERSONIC_APP_KEY";

            Supersonic.Agent.initOfferwall(appKey, userId);

            _initialized = true;
        }
    }
    
    void OnApplicationPause(bool isPaused)
    {
        // Pause and resume reach the SDK only after it has been started.
        if (_initialized)
        {
            if (isPaused)
            {
                Supersonic.Agent.onPause();
            }
            else
            {
                Supersonic.Agent.onResume();
            }
        }
    }

    /// <summary>
    /// Subscriptions mirror OnDisable so a disabled wrapper receives no credits.
    /// </summary>
    void OnEnable()
    {
        SupersonicEvents.onOfferwallInitSuccessEvent += OfferwallInitSuccessEvent;
        SupersonicEvents.onOfferwallInitFailEvent += OfferwallInitFailEvent;
        SupersonicEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
        SupersonicEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
        SupersonicEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
        SupersonicEvents.onOfferwallShowFailEvent += OfferwallShowFailEvent;
        SupersonicEvents.onGetOfferwallCreditsFailEvent += GetOfferwallCreditsFailEvent;
    }
    
    void OnDisable()
    {
        SupersonicEvents.onOfferwallInitSuccessEvent -= OfferwallInitSuccessEvent;
        SupersonicEvents.onOfferwallInitFailEvent -= OfferwallInitFailEvent;
        SupersonicEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
        SupersonicEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
        SupersonicEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
        SupersonicEvents.onOfferwallShowFailEvent -= OfferwallShowFailEvent;
        SupersonicEvents.onGetOfferwallCreditsFailEvent -= GetOfferwallCreditsFailEvent;
    }
    
    //Invoked when initialization of the Offerwall finished successfully.
    void OfferwallInitSuccessEvent()
    {
    }

    //Indicating that Offerwall initialization failed.
    void OfferwallInitFailEvent(SupersonicError error)
    {
    }
    
    //Invoked when the Offerwall successfully loads for the user, after offerwallInitSuccess or after the Offerwall had been loaded but the user was not registered
    void OfferwallOpenedEvent()
    {
    }
    
    //Invoked when the Offerwall fails to show
    void OfferwallShowFailEvent(SupersonicError error)
    {
    }
    
    //Invoked each time the user completes an Offerwall offer.
    void OfferwallAdCreditedEvent(Dictionary<string, object> dict)
    {
        int coins = 0;
        // The dictionary must hold "credits"; a value that is not an int adds nothing and shows no
        // message.
        if(int.TryParse(dict["credits"].ToString(), out coins))
        {
            PlayerDataManager.Instance.Wallet.AddCoins(coins, true);
            // The localised text receives the coin count as format argument 0.
            PopupManager.Instance.ShowMessagePopup(null, string.Format(LocalisationManager.Instance.Get("MESSAGE_COINS_ADDED", LocalisationPages.General), coins));
        }
    }
    
    //Invoked when the method getOfferwallCredits fails to retrieve the user's credit balance info.
    void GetOfferwallCreditsFailEvent(SupersonicError error)
    {
    }
    
    //Invoked when the user exits the Offerwall.
    void OfferwallClosedEvent()
    {
    }
}
