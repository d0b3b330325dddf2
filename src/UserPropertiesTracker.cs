using Evvezo.Utils;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// Counts the interstitials and rewarded videos shown (kept in PlayerPrefs) and hands the counts
/// and the user id to analytics as user properties.
/// </summary>
public class UserPropertiesTracker : Singleton<UserPropertiesTracker>
{
    private const string INTERSTITIAL_COUNT = "interstitial_count";
    private const string REWARD_VIDEO_COUNT = "reward_video_count";

    public void AddInterstitialCount()
    {
        AddCount(INTERSTITIAL_COUNT);
    }

    public void AddRewardVideoCount()
    {
        AddCount(REWARD_VIDEO_COUNT);
    }

    public void SetUID(string id)
    {
        FirebaseAnalytics.SetUserId(id);
    }

    private void AddCount(string key)
    {
        int count = PlayerPrefs.GetInt(key, 0) + 1;
        PlayerPrefs.SetInt(key, count);
        FirebaseAnalytics.SetUserProperty(key, count.ToString());
    }
}
