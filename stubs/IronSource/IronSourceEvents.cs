// Stand-in for IronSource's IronSourceEvents: the ad events the SDK raises, each a static event.
using System;

public static class IronSourceEvents
{
    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdRewardedEvent;

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;

    static readonly IronSourceError noFill = new IronSourceError(509, "No ads to show");

    internal static void AvailabilityLater(bool available)
    {
        Later(() => onRewardedVideoAvailabilityChangedEvent?.Invoke(available));
    }

    internal static void InterstitialLoadLater(bool fill, Action loaded)
    {
        if (fill)
            Later(() => { loaded(); onInterstitialAdReadyEvent?.Invoke(); });
        else
            Later(() => onInterstitialAdLoadFailedEvent?.Invoke(noFill));
    }

    internal static void InterstitialShowLater(bool ready)
    {
        if (ready)
            Later(() => onInterstitialAdOpenedEvent?.Invoke(), () => onInterstitialAdShowSucceededEvent?.Invoke(),
                () => onInterstitialAdClosedEvent?.Invoke());
        else
            Later(() => onInterstitialAdShowFailedEvent?.Invoke(noFill));
    }

    internal static void RewardedVideoShowLater(bool available)
    {
        // The reward is always this fixed placement of one item, and availability is not reported
        // again after a show, while the SDK reports the configured placement and sends
        // availability changes as videos play and reload.
        if (available)
            Later(() => onRewardedVideoAdOpenedEvent?.Invoke(), () => onRewardedVideoAdStartedEvent?.Invoke(),
                () => onRewardedVideoAdEndedEvent?.Invoke(),
                () => onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement("DefaultRewardedVideo", "Virtual Item", 1)),
                () => onRewardedVideoAdClosedEvent?.Invoke());
        else
            Later(() => onRewardedVideoAdShowFailedEvent?.Invoke(noFill));
    }

    // Runs the steps on the following frames, one a frame, as the SDK reports back over time.
    static void Later(params Action[] steps)
    {
        int i = 0;
        Action next = null;
        next = () =>
        {
            steps[i++]();
            if (i < steps.Length) UnityEngine.World.Post(next);
        };
        UnityEngine.World.Post(next);
    }
}
