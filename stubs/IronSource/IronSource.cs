// Stand-in for the IronSource ads SDK (IronSource.Agent): init succeeds, an interstitial loads and
// shows, a rewarded video is available after init and rewards when shown; each event comes back
// through IronSourceEvents one frame after another. IronSource.NoFill makes loads fail and leaves
// no video.
using System;
using UnityEngine;

public class IronSource
{
    public static bool NoFill = false;

    static readonly IronSource agent = new IronSource();
    public static IronSource Agent { get { return agent; } }

    bool initialized, interstitialReady;

    public static string unityVersion()
    {
        return "stand-in";
    }

    /// <summary>
    /// Returns a random GUID kept in PlayerPrefs, so it stays the same for each install, where the
    /// SDK returns the device's advertising id.
    /// </summary>
    public string getAdvertiserId()
    {
        const string key = "IronSourceStandIn_AdvertiserId";
        if (!PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.SetString(key, Guid.NewGuid().ToString());
            PlayerPrefs.Save();
        }
        return PlayerPrefs.GetString(key);
    }

    public void validateIntegration()
    {
        Debug.Log("IronSource: integration valid");
    }

    public void setUserId(string userId)
    {
        Debug.Log("IronSource: user id " + userId);
    }

    public void init(string appKey)
    {
        initialized = true;
        interstitialReady = false;
        Debug.Log("IronSource: init " + appKey);
        IronSourceEvents.AvailabilityLater(!NoFill);
    }

    /// <summary>
    /// Does nothing here, while the SDK needs this call to follow the app's pause and resume.
    /// </summary>
    public void onApplicationPause(bool isPaused)
    {
    }

    public bool isRewardedVideoAvailable()
    {
        return initialized && !NoFill;
    }

    public bool isInterstitialReady()
    {
        return interstitialReady;
    }

    public void loadInterstitial()
    {
        bool fill = initialized && !NoFill;
        IronSourceEvents.InterstitialLoadLater(fill, () => interstitialReady = true);
    }

    public void showInterstitial()
    {
        Debug.Log("IronSource: show interstitial, ready = " + interstitialReady);
        IronSourceEvents.InterstitialShowLater(interstitialReady);
        interstitialReady = false;
    }

    public void showRewardedVideo()
    {
        Debug.Log("IronSource: show rewarded video, available = " + isRewardedVideoAvailable());
        IronSourceEvents.RewardedVideoShowLater(isRewardedVideoAvailable());
    }
}

public class IronSourceConfig
{
    static readonly IronSourceConfig instance = new IronSourceConfig();
    public static IronSourceConfig Instance { get { return instance; } }

    public void setClientSideCallbacks(bool status)
    {
    }
}

public class IronSourceError
{
    readonly int code;
    readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int getCode() { return code; }
    public string getDescription() { return description; }
}

public class IronSourcePlacement
{
    readonly string placementName, rewardName;
    readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getRewardName() { return rewardName; }
    public int getRewardAmount() { return rewardAmount; }
}
