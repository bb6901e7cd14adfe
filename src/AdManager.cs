/*
 * Decides when to show interstitial ads through the Unity Ads `Advertisement` API, with this
 * component registered as both the load listener and the show listener. `Update` runs the
 * countdowns, arms an ad when the player sits idle on a finished game, and shows one only when an
 * ad is loaded, armed and due. Its state is static, so other components share it: drag handlers
 * call `TriggerActivity`, and the new-game button sets `TriggerNextAd`. The order is fixed:
 * `LoadAd` clears `IsLoaded`, only `OnUnityAdsAdLoaded` sets it again, and `ShowAd` needs it.
 * After an ad completes, the triggers reset and the next ad loads.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour, IUnityAdsLoadListener, IUnityAdsShowListener
{
    [SerializeField] private string _androidAdUnitId = "Interstitial_Android";
    [SerializeField] private string _iOsAdUnitId = "Interstitial_iOS";
    
    public static bool IsInitialized = false;    
    /// <summary>
    /// All timings are in seconds, because `Update` subtracts `Time.deltaTime`: a 60 s grace
    /// period, 450 s between ads and 120 s of idling.
    /// </summary>
    public const float StartOfGameAdGracePeriod = 60;
    public const float MinTimeBetweenAds = 450;
    public const float MaxIdleTime = 120;

    /// <summary>
    /// Counts down in `Update` and can go below zero. An armed ad is due once it reaches zero or
    /// less.
    /// </summary>
    public static float TimeUntilNextAd = StartOfGameAdGracePeriod;
    public static float LastAdShownTime = 0;
    public static float IdleTime = 0;

    public static bool TriggerNextAd = false;

    public static bool IsLoaded = false;
    public static bool AdError = false;

    /// <summary>
    /// Static, so a logged-out user's start-of-game ad is armed in `Start` only until the first ad
    /// of the session has been shown.
    /// </summary>
    private static bool AdsShownAlready = false;
    string _adUnitId = null;
    private bool ForceAd;

    //------------------------------------
    void Awake()
    {
        // Get the Ad Unit ID for the current platform:
        _adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? _iOsAdUnitId : _androidAdUnitId;
    }

    void Start()
    {
        // `LoadAd` is called even before initialization, but then it only clears `IsLoaded`.
        LastAdShownTime = Time.time;
        ForceAd = false;

        LoadAd();

        // Example: a logged-out user who has seen no ad yet is armed with a 60 s countdown, so the
        // first ad can appear after 60 s on a completed game.
        if (!UserManager.IsLoggedIn && !AdsShownAlready)
        {
            TriggerNextAd = true;
            TimeUntilNextAd = StartOfGameAdGracePeriod;
        }

        if (UserManager.IsPlayTester)
        {
            // Marking play testers as ad-free blocks the show branch below, although the timers
            // keep running.
            UserManager.IsAdFreeUser = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Timers advance only after initialization, so the grace period doesn't drain before ads
        // are ready.
        if (IsInitialized)
        {
            TimeUntilNextAd -= Time.deltaTime;
            IdleTime += Time.deltaTime;

            if (GameManager.IsInitialized)
            {
                // When the game is complete and there have been 120 s with no drag, the countdown
                // is zeroed and an ad is forced. Idle time is reset at the same moment, so idling
                // can re-arm an ad at most once every 120 s.
                if (GameManager.GameCore.IsComplete && IdleTime >= AdManager.MaxIdleTime)
                {
                    TimeUntilNextAd = 0;
                    AdManager.TriggerNextAd = true;
                    AdManager.TriggerActivity();
                    ForceAd = true;
                }
            }
        }

        if (GameManager.IsInitialized && !UserManager.IsAdFreeUser)
        {
            if (IsInitialized && IsLoaded)
            {
                if (TriggerNextAd && TimeUntilNextAd <= 0)
                {
                    // Ads appear only on a completed game or when forced, never in the middle of a
                    // round.
                    if ((GameManager.GameCore.IsComplete) || ForceAd)
                    {
                        Debug.Log("Ad triggered");
                        // The trigger is cleared before `ShowAd` so the next frame can't start a
                        // second show.
                        TriggerNextAd = false;
                        ShowAd();
                    }
                }
            }
        }
    }

    public static void TriggerActivity()
    {
        IdleTime = 0;
    }

    // Load content to the Ad Unit:
    public void LoadAd()
    {
        Debug.Log("Loading Ad: " + _adUnitId);

        // Clearing this first stops `Update` from showing while the new load is still pending.
        IsLoaded = false;

        if (IsInitialized)
        {
            Debug.Log("Calling LoadNextAd()");
            LoadNextAd();
        }
    }

    void LoadNextAd()
    {
        // The load is asynchronous: the outcome arrives later in `OnUnityAdsAdLoaded` or
        // `OnUnityAdsFailedToLoad` on this instance.
        Advertisement.Load(_adUnitId, this);

        Debug.Log("LoadNextAd() complete");
    }

    // Show the loaded content in the Ad Unit:
    public void ShowAd()
    {
        if (IsInitialized && IsLoaded)
        {
            // Resetting at show start sets the countdown to 450 s, so a show that is already under
            // way is not triggered again.
            ResetTriggers();

            Advertisement.Show(_adUnitId, this);
            AdError = false;
        }
    }

    // Implement Load Listener and Show Listener interface methods:  
    public void OnUnityAdsAdLoaded(string adUnitId)
    {
        Debug.Log("Ad loaded successfully");
        // This is the only place `IsLoaded` becomes true.
        IsLoaded = true;
        AdError = false;
    }

    public void OnUnityAdsFailedToLoad(string _adUnitId, UnityAdsLoadError error, string message)
    {        
        Debug.Log($"Error loading Ad Unit: {_adUnitId} - {error.ToString()} - {message}");
        // A failed load is not retried here; no ad can show until `LoadAd` runs again.
        IsLoaded = false;
        AdError = true;
    }

    public void OnUnityAdsShowFailure(string _adUnitId, UnityAdsShowError error, string message)
    {
        Debug.Log($"Error showing Ad Unit {_adUnitId}: {error.ToString()} - {message}");
        AdError = true;
    }

    public void OnUnityAdsShowStart(string _adUnitId) {
        AdError = false;
    }

    public void OnUnityAdsShowClick(string _adUnitId) {
        AdError = false;
    }

    public void OnUnityAdsShowComplete(string _adUnitId, UnityAdsShowCompletionState showCompletionState)
    {
        AdError = false;
        // Resetting again on completion makes the 450 s gap run from the end of the ad, and then
        // the next ad is requested.
        ResetTriggers();
        LoadAd();
    }

    private void ResetTriggers()
    {
        AdsShownAlready = true;
        LastAdShownTime = Time.time;
        TriggerNextAd = false;
        TimeUntilNextAd = MinTimeBetweenAds;
        ForceAd = false;
    }
}
