/*
 * Drives automatic renewal of a time-limited VIP purchase stored in player data. CheckTimeCoutDown
 * renews at once if the active period is judged to have passed. It then restarts a DOTween
 * countdown lasting the remaining time, and the countdown's completion calls AutoBuyIap again.
 * AutoBuyIap picks the IAP_ITEM from the saved product ID and buys it through IAPService. On
 * success it stores the new purchase with its configured duration and logs a renewal event.
 * Elapsed time is measured from iapData.TimeBegin to the local clock.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Evvezo.Utils;
using DG;

public class IapCountDown : SingletonMono<IapCountDown>
{
    const string RENEW_VIP_MONTH_COUNT = "renew_vip_month_count";
    const string RENEW_VIP_THREE_MONTH_COUNT = "renew_vip_three_month_count";
    const string RENEW_VIP_YEAR_COUNT = "renew_vip_year_count";

    /// <summary>
    /// Reused for every analytics event. Each Analytics method clears it first, so only RenewTime
    /// is sent.
    /// </summary>
    Dictionary<string, object> shareAnalyticsMap = new Dictionary<string, object>();

    /// <summary>
    /// Only one countdown runs at a time, because CheckTimeCoutDown kills the previous tween before
    /// creating the next.
    /// </summary>
    Tween coutingTween;
    public void CheckTimeCoutDown()
    {
        if (isCheckBuyIapMonth())
        {
            AutoBuyIap();
        }
        if (coutingTween != null)
        {
            coutingTween.Kill();
        }
        // Remaining time is TimeDayActive days minus the time since TimeBegin. Example: with
        // TimeDayActive 30 and 10 days elapsed, 20 days remain, so the tween runs 1,728,000
        // seconds.
        TimeSpan timeLeft = TimeSpan.FromHours(SingletonMono<PlayerDataService>.instance.GetPlayerData().iapData.TimeDayActive * 24) - GetTimeFromLastSave();
        double duration = timeLeft.TotalSeconds;
        // Tweens a value from duration down to 0 over duration seconds with linear easing. When it
        // reaches 0, OnComplete calls AutoBuyIap.
        coutingTween = DOVirtual.Float((float)duration, 0, (float)duration, f =>
       {
           TimeSpan ts = TimeSpan.FromSeconds(f);
       }).SetEase(Ease.Linear).OnComplete(() =>
       {
           AutoBuyIap();
       }).Play();
    }
    private void AutoBuyIap()
    {
        // A string.Compare result of 0 means the saved ID equals this product ID. A saved ID
        // matching none of the three branches starts no purchase.
        if (string.Compare(SingletonMono<PlayerDataService>.Instance.GetPlayerData().iapData.IdIap, "com.evvezo.magicpad.onemonth") == 0)
        {
            Singleton<IAPService>.Instance.BuyItemWithProductID(IAP_ITEM.ONE_MONTH, result =>
            {
                // A failed purchase leaves the saved data and analytics untouched.
                if (!result)
                    return;
                // Records the same product ID with the period length from ConfigGameSetting.
                SingletonMono<PlayerDataService>.Instance.SetInfoBuyIap("com.evvezo.magicpad.onemonth",Singleton<ConfigManager>.Instance.ConfigGameSetting.TIME_MONTH);
                Analytics_VIPRenewMonth();
            });
        }
        else if (string.Compare(SingletonMono<PlayerDataService>.Instance.GetPlayerData().iapData.IdIap, "com.evvezo.magicpad.oneyear") == 0)
        {
            Singleton<IAPService>.Instance.BuyItemWithProductID(IAP_ITEM.ONE_YEAR, result =>
            {
                if (!result)
                    return;
                SingletonMono<PlayerDataService>.Instance.SetInfoBuyIap("com.evvezo.magicpad.oneyear", Singleton<ConfigManager>.Instance.ConfigGameSetting.TIME_YEAR);
                Analytics_VIPRenewYear();
            });
        }
        else if (string.Compare(SingletonMono<PlayerDataService>.Instance.GetPlayerData().iapData.IdIap, "com.evvezo.magicpad.threemonths") == 0)
        {
            Singleton<IAPService>.Instance.BuyItemWithProductID(IAP_ITEM.THREE_MONTHS, result =>
            {
                if (!result)
                    return;
                SingletonMono<PlayerDataService>.Instance.SetInfoBuyIap("com.evvezo.magicpad.threemonths", Singleton<ConfigManager>.Instance.ConfigGameSetting.TIME_THREE_MONTH);
                Analytics_VIPThreeMonth();
            });
        }
    }
    private bool isCheckBuyIapMonth()
    {
        if (IsHaveBuyBallByVideo())
        {
            return true;
        }
        return false;
    }

    public TimeSpan GetTimeFromLastSave()
    {
        DateTime now = DateTime.Now;
        // Uses local DateTime.Now, so the difference is negative when TimeBegin is later than the
        // current clock.
        TimeSpan timedif = now - SingletonMono<PlayerDataService>.Instance.GetPlayerData().iapData.TimeBegin;
        return timedif;
    }

    public bool IsHaveBuyBallByVideo()
    {
        TimeSpan timedif = GetTimeFromLastSave();
        // Number of active periods elapsed, made positive by Math.Abs. Example: with TimeDayActive
        // 1 and 36 hours elapsed, 36 / 24 = 1.5, which is at least 1, so the method returns true.
        double timeSpan2 = Math.Abs(timedif.TotalHours / (SingletonMono<PlayerDataService>.Instance.GetPlayerData().iapData.TimeDayActive * 24));
        if (timeSpan2 >= SingletonMono<PlayerDataService>.Instance.GetPlayerData().iapData.TimeDayActive)
        {
            return true;
        }
        return false;
    }

    void Analytics_VIPRenewMonth()
    {
        shareAnalyticsMap.Clear();
        // Reports the stored count plus one; for example, a stored 0, or a missing key, gives
        // RenewTime 1.
        int renewVipMonth = PlayerPrefs.GetInt(RENEW_VIP_MONTH_COUNT, 0) + 1;
        shareAnalyticsMap.Add("RenewTime", renewVipMonth);
        SingletonMono<AnalyticService>.instance.LogEvent("VIP_Renew_Month", shareAnalyticsMap, ANALYTIC_MODULE.ALL);
    }

    void Analytics_VIPRenewYear()
    {
        shareAnalyticsMap.Clear();
        int renewVipYear = PlayerPrefs.GetInt(RENEW_VIP_YEAR_COUNT, 0) + 1;
        shareAnalyticsMap.Add("RenewTime", renewVipYear);
        SingletonMono<AnalyticService>.instance.LogEvent("VIP_Renew_Year", shareAnalyticsMap, ANALYTIC_MODULE.ALL);
    }

    void Analytics_VIPThreeMonth()
    {
        shareAnalyticsMap.Clear();
        int renewVipThreeMonth = PlayerPrefs.GetInt(RENEW_VIP_THREE_MONTH_COUNT, 0) + 1;
        shareAnalyticsMap.Add("RenewTime", renewVipThreeMonth);
        SingletonMono<AnalyticService>.instance.LogEvent("VIP_Renew_Three_Month", shareAnalyticsMap, ANALYTIC_MODULE.ALL);
    }

    void Analytics_VIPCancel()
    {
        shareAnalyticsMap.Clear();
    }
}
